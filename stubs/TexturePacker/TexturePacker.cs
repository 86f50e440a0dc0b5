// Stand-in for the TexturePacker plug-in: the sprite and mesh-texture components that the game's
// wrappers derive from. Nothing is drawn; a sprite animation keeps its frame and play state.
using UnityEngine;

namespace TexturePacker
{
    public class TPHelper : MonoBehaviour
    {
    }

    public class TPSprite : MonoBehaviour
    {
    }

    public class TPStaticSprite : MonoBehaviour
    {
    }

    public class TPSpriteTexture : MonoBehaviour
    {
    }

    public class TPSkinnedMeshTexture : MonoBehaviour
    {
    }

    public class TPMeshAnimation : MonoBehaviour
    {
    }

    public class TPMeshSpriteAnimation : MonoBehaviour
    {
    }

    // Shows the texture of that name from that atlas on the object's renderer.
    public class TPMeshTexture : MonoBehaviour
    {
        public string atlas;
        public string texture;

        protected virtual void Update()
        {
        }
    }

    // Steps through its frames at fps while playing.
    public class TPSpriteAnimation : MonoBehaviour
    {
        public int frameCount = 1;
        public float fps = 12f;
        public int currentFrame;
        public bool isPlaying = true;
        float m_Elapsed;

        public void GoToAndStop(int frame)
        {
            currentFrame = frame;
            isPlaying = false;
        }

        public void Play()
        {
            isPlaying = true;
        }

        void Update()
        {
            if (!isPlaying)
                return;
            m_Elapsed += Time.deltaTime;
            while (m_Elapsed >= 1f / fps)
            {
                m_Elapsed -= 1f / fps;
                currentFrame = (currentFrame + 1) % frameCount;
            }
        }
    }
}

// The plug-in's loading side: the scripts import the namespace and use nothing of it; a namespace
// is only seen from another assembly through a type in it.
namespace TexturePacker_Loader
{
    internal static class Loader
    {
    }
}
