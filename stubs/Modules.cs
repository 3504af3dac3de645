// Stand-in for Unity's modules: transforms, time, input, screen, application, physics with box
// colliders only, audio with no device, and rendering with nothing drawn. Members past Unity's own
// (the Press/Release input calls, Debug.drawnLineCount, Font.requestedCharacters) let the start and
// the tests drive it; the README lists them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each frame is driven from outside: a test or the start calls PressKey, PressButton or
    /// ReleaseKey before Engine.Step, which reads Input and then calls EndFrame, so a press shows
    /// in GetKeyDown for that one step. Reparenting and scene loads report back to Engine through
    /// HierarchyChanged and QueueLoad, and Engine advances Rigidbody.Integrate and
    /// AudioSource.Advance.
    /// </summary>
    public enum Space { Self }

    public class Transform : Component, IEnumerable
    {
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        /// <summary>
        /// With worldPositionStays, only position and rotation are carried over and localScale is
        /// left as it is, so world scale can change; Unity also adjusts localScale to keep world
        /// scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = p;
            if (p != null)
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.HierarchyChanged(gameObject, was);
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
            return new Vector3(v.x / _localScale.x, v.y / _localScale.y, v.z / _localScale.z);
        }

        public void Rotate(Vector3 eulers) { _localRotation = _localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z)); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None, Escape, BackQuote, RightBracket, LeftShift, A, D, E, F, G, S, Z
    }

    /// <summary>Key and button state for one frame, set by the start or a test before Engine.Step.</summary>
    public static class Input
    {
        static HashSet<string> _held = new HashSet<string>(), _down = new HashSet<string>(), _up = new HashSet<string>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return _held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key.ToString()); }
        /// <summary>
        /// A button name that was never pressed here just gives false; Unity throws an
        /// ArgumentException for a name that is not set up in the input axes.
        /// </summary>
        public static bool GetButtonDown(string button) { return _down.Contains(button); }
        public static bool GetButtonUp(string button) { return _up.Contains(button); }
        public static bool anyKeyDown { get { return _down.Count > 0; } }

        public static void PressKey(KeyCode key) { Press(key.ToString()); }
        public static void ReleaseKey(KeyCode key) { Release(key.ToString()); }
        public static void PressButton(string button) { Press(button); }
        public static void ReleaseButton(string button) { Release(button); }

        static void Press(string name) { _held.Add(name); _down.Add(name); }
        static void Release(string name) { _held.Remove(name); _up.Add(name); }
        internal static void EndFrame() { _down.Clear(); _up.Clear(); }
        internal static void Clear() { _held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list of three sizes; Unity reports what the display supports.
        /// </summary>
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
        /// <summary>
        /// The screen starts at 1920 by 1080 full screen whatever the host has, and SetResolution
        /// takes effect at once.
        /// </summary>
        internal static void Reset() { SetResolution(1920, 1080, true); }
        static Screen() { Reset(); }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed values: the stub always reports a running player build.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting; the process keeps running, whereas Unity's player closes.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }
        /// <summary>
        /// Only logs the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    /// <summary>
    /// Only ints, held in memory for the process's lifetime; Unity writes them to disk, so they
    /// survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> _ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { _ints[key] = value; }
        public static bool HasKey(string key) { return _ints.ContainsKey(key); }
        public static void DeleteAll() { _ints.Clear(); }
    }

    public static class Debug
    {
        public static int drawnLineCount;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Nothing is drawn; each call only adds one to drawnLineCount, whatever the duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { drawnLineCount++; }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public static class Resources
    {
        /// <summary>There are no resource folders here, so nothing is found.</summary>
        public static Object Load(string path) { return null; }
    }

    // Physics: bodies are integrated each frame; a ray hits box colliders, as axis-aligned boxes.
    public enum ForceMode { Force, Impulse }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>Hits the nearest active, solid box the ray enters within maxDistance; a box it starts in is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            bool found = false;
            // Example: a unit box at the origin and a ray from (0, 0, -5) along +z give enter 4.5
            // and exit 5.5, so the hit point is (0, 0, -0.5).
            foreach (BoxCollider box in Engine.Live<BoxCollider>())
            {
                if (box.isTrigger)
                    continue;
                Vector3 scale = box.transform.localScale;
                Vector3 o = origin - box.transform.position - Vector3.Scale(box.center, scale);
                Vector3 h = Vector3.Scale(box.size, scale) * 0.5f;
                float[] from = { o.x, o.y, o.z }, along = { d.x, d.y, d.z }, half = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
                float enter = 0, exit = float.PositiveInfinity;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    inside &= Math.Abs(from[axis]) < half[axis];
                    if (along[axis] == 0)
                    {
                        if (Math.Abs(from[axis]) > half[axis])
                            exit = -1;
                        continue;
                    }
                    float t1 = (-half[axis] - from[axis]) / along[axis], t2 = (half[axis] - from[axis]) / along[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!inside && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hit.point = origin + d * enter;
                    found = true;
                }
            }
            return found;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        Vector3 _force, _torque;

        // As in the engine, nothing moves a kinematic body: Integrate drops its forces, and an
        // impulse leaves its velocity alone.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
                _force += force;
            else if (!isKinematic)
                velocity += force / mass;
        }
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            _force += force;
            _torque += Vector3.Cross(position - transform.position, force);
        }
        public void AddTorque(Vector3 torque) { _torque += torque; }
        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position);
        }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity += (Physics.gravity + _force / mass) * dt;
                // Torque is divided by mass instead of by an inertia tensor, so spin rates differ
                // from Unity's for the same torque.
                angularVelocity += _torque / mass * dt;
                transform.position += velocity * dt;
                float speed = angularVelocity.magnitude;
                if (speed > 0)
                    transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
            _force = Vector3.zero;
            _torque = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public class CharacterController : Collider { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct JointSpring
    {
        public float targetPosition;
    }
    public class Joint : Component { }
    public class HingeJoint : Joint
    {
        public JointSpring spring;
    }
    public class FixedJoint : Joint { }

    // Audio: no device; a source plays through its clip's length at its pitch.
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool loop;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float time;
        bool _playing, _paused;
        float _delay;

        public bool isPlaying { get { return _playing && clip != null; } }
        /// <summary>Starts the clip from its beginning, or resumes it where Pause left it.</summary>
        public void Play()
        {
            if (!_paused)
                time = 0;
            _playing = true;
            _paused = false;
            _delay = 0;
        }
        public void PlayDelayed(float delay) { Play(); _delay = delay; }
        public void Stop() { _playing = false; _paused = false; time = 0; }
        public void Pause() { _paused = _playing; _playing = false; }

        internal void Advance(float dt)
        {
            if (!isPlaying || !enabled)
                return;
            if (_delay > 0)
            {
                _delay -= dt;
                return;
            }
            // Negative pitch still moves time forward here; in Unity it plays the clip backwards.
            time += dt * Math.Abs(pitch);
            if (time >= clip.length)
            {
                if (loop)
                    time %= Math.Max(clip.length, 1e-4f);
                else
                    Stop();
            }
        }
    }

    public class AudioListener : Behaviour { }
    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
    }

    // Rendering: nothing is drawn; components keep what they are given.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
    }

    public enum LightShadows { None, Soft }
    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.Soft;
        public float bounceIntensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public int particleCount;
        public bool isPlaying;
        public void Emit(int count) { particleCount += count; }
        public void Play() { isPlaying = true; }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public class Animator : Behaviour
    {
        float _lookWeight;
        Dictionary<AvatarIKGoal, float> _positionWeights = new Dictionary<AvatarIKGoal, float>(), _rotationWeights = new Dictionary<AvatarIKGoal, float>();
        Dictionary<AvatarIKGoal, Vector3> _positions = new Dictionary<AvatarIKGoal, Vector3>();

        public void SetLookAtWeight(float weight) { _lookWeight = weight; }
        /// <summary>
        /// The position is ignored here, and so is the rotation in SetIKRotation; Unity uses them
        /// to pose the model.
        /// </summary>
        public void SetLookAtPosition(Vector3 position) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { _positionWeights[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { _rotationWeights[goal] = value; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { _positions[goal] = position; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return _positionWeights.TryGetValue(goal, out float w) ? w : 0; }
        public float GetIKRotationWeight(AvatarIKGoal goal) { return _rotationWeights.TryGetValue(goal, out float w) ? w : 0; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return _positions.TryGetValue(goal, out Vector3 p) ? p : Vector3.zero; }
        public float lookAtWeight { get { return _lookWeight; } }
    }

    public class Material : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public enum FontStyle { Normal }
    public class Font : Object
    {
        public string requestedCharacters = "";
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
            requestedCharacters += characters;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class DynamicGI
    {
        public static int environmentUpdates;
        public static void UpdateEnvironment() { environmentUpdates++; }
    }

    // Inspector attributes: markers only.
    public class PropertyAttribute : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>There are no scene files: a load raises sceneLoaded at the end of the frame, where the start fills the scene.</summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.QueueLoad(sceneName, mode, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.QueueLoad(sceneName, mode, op);
            return op;
        }
        internal static void RaiseLoaded(string sceneName, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { _listeners.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
                call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public EventSystem() { if (current == null) current = this; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>Nothing is drawn, so the colour is set at once.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = targetColor; }
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
        public void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float _value;
        public float minValue;
        public float maxValue = 1f;
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Toggle : Selectable { }
}
