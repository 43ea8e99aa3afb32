// Stands in for the engine's asset types Sprite, AudioClip and TextAsset (no pixels or samples here).
namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length { get; set; }
    }

    public class TextAsset : Object
    {
        private readonly string _text = "";

        public TextAsset() { }
        public TextAsset(string text) { _text = text; }

        public string text => _text;
    }
}
