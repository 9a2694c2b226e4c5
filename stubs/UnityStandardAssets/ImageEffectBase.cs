// Stand-in for Unity Standard Assets' ImageEffectBase (not on this machine): a camera effect with a
// shader and the material made from it, as src/Screw/DistanceGrayscale.cs uses it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        private Material m_Material;

        protected Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(shader);
                }
                return m_Material;
            }
        }
    }
}
