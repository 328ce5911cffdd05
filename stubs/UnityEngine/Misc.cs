// Stand-in for the Unity engine: time, console output, input, lines, sound and the UI slider; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) => Console.WriteLine($"DrawLine {start} -> {end}");
    }

    public enum KeyCode { Space }

    // There is no keyboard here.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        // Nothing is drawn, so the width is not kept.
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPositions(Vector3[] points) => Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
