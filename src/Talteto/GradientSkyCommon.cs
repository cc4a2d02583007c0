/*
 * Base component for a gradient sky backdrop. CreateMesh turns the gradient's color keys into a
 * vertical strip of quads within the unit square around the origin, colored per vertex with the
 * key colors. It also records the keys it used in cacheGradient. CreateMeshRenderer configures an
 * existing MeshRenderer with shadows, occlusion and probes turned off.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Talteto
{
    public class GradientSkyCommon : MonoBehaviour
    {
        // public

        public Gradient gradient;


        // public, hidden

        [HideInInspector]
        public Gradient cacheGradient;


        // protected virtual

        protected virtual Mesh CreateMesh()
        {
            // A missing gradient is replaced by the default before any keys are read.
            if (gradient == null)
            {
                CreateDefaultGradient();
            }

            Mesh result = new Mesh();

            float width = 1f;
            float height = 1f;

            // Two vertices per color key, so 3 keys give 6 vertices.
            int i = gradient.colorKeys.Length * 2;

            int[] triangles;
            Vector3[] verts = new Vector3[i];
            Vector3[] normals = new Vector3[i];
            Vector2[] uv = new Vector2[i];
            Color[] colors = new Color[i];

            for (int ci = 0; ci < gradient.colorKeys.Length; ci++)
            {
                // Each key becomes a horizontal edge at y = time - 0.5, running from x = -0.5 to
                // 0.5, so times 0 to 1 span y = -0.5 to 0.5. uv.y repeats the time.
                verts[ci * 2] = new Vector3(-width / 2f, gradient.colorKeys[ci].time - height / 2f, 0f);
                verts[ci * 2 + 1] = new Vector3(width / 2f, gradient.colorKeys[ci].time - height / 2f, 0f);
                normals[ci * 2] = -Vector3.forward;
                normals[ci * 2 + 1] = -Vector3.forward;
                uv[ci * 2] = new Vector3(0f, gradient.colorKeys[ci].time);
                uv[ci * 2 + 1] = new Vector3(1f, gradient.colorKeys[ci].time);
                colors[ci * 2] = gradient.colorKeys[ci].color;
                colors[ci * 2 + 1] = gradient.colorKeys[ci].color;
            }

            result.vertices = verts;

            // There is room for one quad per key, but only the n - 1 quads between neighboring
            // keys are written. The last six indices stay 0, forming a triangle with no area.
            triangles = new int[gradient.colorKeys.Length * 6];
            for (int ii = 0; ii < gradient.colorKeys.Length - 1; ii++)
            {
                // Vertices 2i and 2i + 1 belong to key i, and 2i + 2 and 2i + 3 belong to key i +
                // 1. With keys in ascending time, both triangles run clockwise seen from negative
                // z, the side the -forward normals face.
                triangles[ii * 6] = ii * 2;
                triangles[ii * 6 + 1] = ii * 2 + 2;
                triangles[ii * 6 + 2] = ii * 2 + 1;
                triangles[ii * 6 + 3] = ii * 2 + 2;
                triangles[ii * 6 + 4] = ii * 2 + 3;
                triangles[ii * 6 + 5] = ii * 2 + 1;
            }

            result.triangles = triangles;
            result.normals = normals;
            result.uv = uv;
            result.colors = colors;

            // cacheGradient gets its own Gradient object holding the color and alpha keys the mesh
            // was built from.
            cacheGradient = new Gradient();
            GradientColorKey[] colorKeys = gradient.colorKeys;
            GradientAlphaKey[] alphaKeys = gradient.alphaKeys;
            cacheGradient.SetKeys(colorKeys, alphaKeys);

            return result;
        }

        /// <summary>
        /// Three opaque color keys at times 0, 0.5 and 1, with alpha 1 at both ends.
        /// </summary>
        protected virtual void CreateDefaultGradient()
        {
            gradient = new Gradient();

            GradientColorKey[] colorKeys = new GradientColorKey[3];
            colorKeys[0].color = new Color(0.81640625f, 0.8984375f, 0.96484375f, 1f);
            colorKeys[0].time = 0.0f;
            colorKeys[1].color = new Color(0.36328125f, 0.703125f, 0.98828125f, 1f);
            colorKeys[1].time = 0.5f; 
            colorKeys[2].color = new Color(0.0078125f, 0.0078125f, 0.2421875f, 1f);
            colorKeys[2].time = 1f;

            GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];
            alphaKeys[0].alpha = 1.0f;
            alphaKeys[0].time = 0.0f;
            alphaKeys[1].alpha = 1.0f;
            alphaKeys[1].time = 1f;

            gradient.SetKeys(colorKeys, alphaKeys);
        }

        /// <summary>
        /// Keys match when their times and each of r, g and b differ by at most 0.01; alpha is not
        /// compared. For example, times 0.5 and 0.505 match, while 0.5 and 0.52 do not.
        /// </summary>
        protected virtual bool IsColorKeyApproxEqual(GradientColorKey _colorKey1, GradientColorKey _colorKey2)
        {
            if (Mathf.Abs(_colorKey1.time - _colorKey2.time) > 0.01f)
            {
                return false;
            }
            if (Mathf.Abs(_colorKey1.color.r - _colorKey2.color.r) > 0.01f)
            {
                return false;
            }
            if (Mathf.Abs(_colorKey1.color.g - _colorKey2.color.g) > 0.01f)
            {
                return false;
            }
            if (Mathf.Abs(_colorKey1.color.b - _colorKey2.color.b) > 0.01f)
            {
                return false;
            }
            return true;
        }

        protected virtual void CreateMeshRenderer(Transform _transform = null)
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            // Expects a MeshRenderer to be present on the target already, since none is added
            // here.
            MeshRenderer meshRenderer = _transform.GetComponent<MeshRenderer>();
            meshRenderer.allowOcclusionWhenDynamic = false;
            meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
            meshRenderer.receiveShadows = false;
            meshRenderer.lightProbeUsage = LightProbeUsage.Off;
            meshRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
        }
    }
}
