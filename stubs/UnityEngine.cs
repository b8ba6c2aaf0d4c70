// A plain stand-in for the Unity engine, its legacy network, master server and game service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static PriorityQueue<Action, float> due = new();

		public static void At(float delay, Action run) => due.Enqueue(run, Time.time + delay);

		public static void Step(float seconds)
		{
			float end = Time.time + seconds;
			while (due.TryPeek(out var run, out var at) && at <= end)
			{
				due.Dequeue();
				Time.time = at;
				run();
			}
			Time.time = end;
			Time.deltaTime = seconds;
			GameObject.Broadcast("Update");
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Returns the clone's Transform whatever type is passed in, while Unity returns an
			// object of the original's type. The clone's components are shallow copies.
			var g = (GameObject)((Component)original).gameObject.MemberwiseClone();
			GameObject.scene.Add(g);
			g.components = g.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			g.components.ForEach(c => c.gameObject = g);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g.transform;
		}

		/// <summary>
		/// Accepts only GameObjects here: a component fails the cast when the timer fires, while
		/// Unity's Destroy removes just that component.
		/// </summary>
		public static void Destroy(Object obj, float delay = 0) => At(delay, () => GameObject.scene.Remove((GameObject)obj));
	}

	public class GameObject : Object
	{
		public static List<GameObject> scene = new();
		public List<Component> components = new();
		public string tag;
		public bool activeSelf = true;

		public GameObject()
		{
			scene.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform => GetComponent<Transform>();
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag);

		public static void Broadcast(string method, object value = null)
		{
			foreach (var g in scene.ToList())
				g.SendMessage(method, value);
		}

		public void SendMessage(string method, object value = null)
		{
			foreach (var c in components.ToList())
			{
				var m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float delay) => At(delay, () =>
		{
			if (GameObject.scene.Contains(gameObject))
				gameObject.SendMessage(method);
		});

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
		/// <summary>
		/// In this stub it is the same as position and ignores the parent; in Unity it is relative
		/// to the parent.
		/// </summary>
		public Vector3 localPosition { get => position; set => position = value; }
		public void Rotate(float x, float y, float z) => rotation.eulerAngles += new Vector3(x, y, z);
	}

	public record struct RectTransform(Vector2 anchoredPosition);

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => default;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		/// <summary>
		/// Ignores velocity and moves toward target by exponential decay over deltaTime; Unity's
		/// version also updates velocity.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) => target + (current + target * -1) * MathF.Exp(-Time.deltaTime / smoothTime);
	}

	public record struct Quaternion(Vector3 eulerAngles)
	{
		public static Quaternion Euler(float x, float y, float z) => new(new(x, y, z));
	}

	public record struct Color(float r, float g, float b, float a);

	public class Camera : Behaviour;

	public record struct Material(Shader shader);

	public class Renderer : Component
	{
		public Material material;
	}

	public record Shader(string name)
	{
		/// <summary>
		/// Always returns a shader with that name, while Unity returns null for an unknown shader.
		/// </summary>
		public static Shader Find(string name) => new(name);
	}

	public class AudioSource : Behaviour
	{
		public float volume;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		public string clip;
		public void Play(string name = "default") => clip = name;
	}

	public enum TouchPhase { Began, Ended }

	public record struct Touch(TouchPhase phase, Vector2 position);

	public static class Input
	{
		public static Touch[] touches = { };
	}

	public static class Random
	{
		static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static string persistentDataPath = Directory.CreateTempSubdirectory().FullName;

		/// <summary>
		/// Only empties the scene list, while Unity loads the named scene.
		/// </summary>
		public static void LoadLevel(string name) => GameObject.scene.Clear();
	}

	public static class Social
	{
		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			Console.WriteLine($"Social: {id} at {progress}%");
			callback(true);
		}
	}

	public class RPCAttribute : Attribute;

	public enum RPCMode { Others }

	public enum MasterServerEvent { HostListReceived }

	public struct NetworkPlayer;

	public record HostData(string gameType, string gameName);

	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args) => Console.WriteLine($"RPC to {mode}: {name}({string.Join(", ", args)})");
	}

	public static class MasterServer
	{
		static string type;
		public static List<HostData> hosts = new();

		public static void RequestHostList(string gameType)
		{
			type = gameType;
			GameObject.Broadcast("OnMasterServerEvent", MasterServerEvent.HostListReceived);
		}

		public static HostData[] PollHostList() => hosts.Where(h => h.gameType == type).ToArray();
		public static void RegisterHost(string gameType, string gameName) => hosts.Add(new(gameType, gameName));
	}

	public static class Network
	{
		public static bool isServer, isClient;

		public static void InitializeServer(int connections, int port, bool useNat)
		{
			Console.WriteLine($"Network: server for {connections} on port {port}");
			isServer = true;
			GameObject.Broadcast("OnServerInitialized");
		}

		public static void Connect(HostData host)
		{
			isClient = true;
			GameObject.Broadcast("OnConnectedToServer");
		}

		public static void Disconnect() => isServer = isClient = false;
		/// <summary>
		/// Always false in this stub.
		/// </summary>
		public static bool HavePublicAddress() => false;
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) => Object.Instantiate(prefab, position, rotation);
		public static void DestroyPlayerObjects(NetworkPlayer player) => Console.WriteLine("Network: objects destroyed");
		public static void RemoveRPCs(NetworkPlayer player) => Console.WriteLine("Network: RPCs removed");
	}
}
