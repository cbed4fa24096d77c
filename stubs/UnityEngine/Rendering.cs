// Stand-in for the Unity engine: renderers, materials, sprites and particle systems (no drawing).
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        // Host side: a blank material with a name.
        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Sprite : Object
    {
        // Host side: a blank sprite with a name.
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        private bool ownsMaterial;

        // The renderer's own copy of its material, made on first use, so changing it leaves
        // other renderers alone. Assigning uses the given material as it is.
        public Material material
        {
            get
            {
                if (!ownsMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float widthMultiplier = 1f;
    }

    // Blank placeholder art: a particle effect has nothing to draw.
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
