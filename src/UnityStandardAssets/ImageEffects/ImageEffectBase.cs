/*
 * Base for camera image effects: Start disables the component when image effects or the shader
 * aren't supported, material builds a hidden material from the shader on first use, and OnDisable
 * destroys it.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("")]
    public class ImageEffectBase : MonoBehaviour
    {
        /// Provides a shader property that is set in the inspector
        /// and a material instantiated from the shader
        public Shader shader;
        private Material m_Material;

        protected virtual void Start()
        {
            if (!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }

            if (!shader || !shader.isSupported)
                enabled = false;
        }

        protected Material material
        {
            get
            {
                if (m_Material == null)
                {
                    // Built on demand, so the shader must be assigned before a subclass first
                    // reads material.
                    m_Material = new Material(shader);
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_Material;
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Material)
            {
                // A HideAndDontSave material must be destroyed by hand; the getter rebuilds it if
                // the effect is enabled again.
                DestroyImmediate(m_Material);
            }
        }
    }
}
