// Stand-in for Unity's engine: the TextMesh Pro texts, the UI toggle, the video player and the
// pointer events that the scripts in src/ use. Nothing is drawn or played.
using UnityEngine;

namespace TMPro
{
    public class TMP_InputField : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Plays a clip of frameCount frames, one a frame, with no picture, and raises
    /// loopPointReached once when it has played.
    /// </summary>
    public class VideoPlayer : MonoBehaviour
    {
        public int frameCount;
        int frame;
        public event System.Action<VideoPlayer> loopPointReached;

        void Update()
        {
            if (frame < frameCount)
            {
                frame++;
                if (frame == frameCount && loopPointReached != null)
                {
                    loopPointReached(this);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
