// A plain stand-in for the Unity components, sound, animation, text and scene loading that the scripts use,
// written for this project: it is not Unity. Nothing is drawn or played: a sound or a trigger prints one line.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Host.Objects().Select(gameObject => gameObject.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);

        // Screen and world are the same plane here.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Collider2D : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => System.Console.WriteLine($"[sound] {gameObject.name}: {clip?.name}");
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public static int StringToHash(string name)
        {
            names[name.GetHashCode()] = name;
            return name.GetHashCode();
        }

        public void SetTrigger(int id) => System.Console.WriteLine($"[animation] {gameObject.name}: {names[id]}");
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
    }
}

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);

        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
    }
}
