// Stand-in for the Unity engine (not Unity's code): the Animator's parameters, layers, states and transitions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal class State
		{
			public string name;
			public float length;
			public StateMachineBehaviour[] behaviours;
			public List<(float at, string method)> events = new List<(float, string)>();
		}

		internal class Layer
		{
			public string name;
			public List<State> states = new List<State>();
			public List<(string from, string to, string when)> transitions = new List<(string, string, string)>();
			public State current;
			public float time;
		}

		internal List<Layer> m_Layers = new List<Layer>();
		Dictionary<string, float> m_Params = new Dictionary<string, float>();

		public int layerCount => m_Layers.Count;

		public void SetTrigger(string name) { m_Params[name] = 1f; }
		public void SetBool(string name, bool value) { m_Params[name] = value ? 1f : 0f; }
		public bool GetBool(string name) { return GetFloat(name) != 0f; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public float GetFloat(string name) { return m_Params.TryGetValue(name, out float v) ? v : 0f; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer l = Current(layerIndex);
			return new AnimatorStateInfo(l.name, l.current?.name, l.current == null ? 0f : l.time / l.current.length);
		}

		Layer Current(int i)
		{
			Layer l = m_Layers[i];
			if (l.current == null && l.states.Count > 0)
				Enter(i, l.states[0].name);
			return l;
		}

		void Enter(int i, string name)
		{
			Layer l = m_Layers[i];
			if (l.current != null)
				foreach (StateMachineBehaviour b in l.current.behaviours)
					b.OnStateExit(this, GetCurrentAnimatorStateInfo(i), i);
			l.current = l.states.First(s => s.name == name);
			l.time = 0f;
			foreach (StateMachineBehaviour b in l.current.behaviours)
				b.OnStateEnter(this, GetCurrentAnimatorStateInfo(i), i);
		}

		// A trigger stays set until a transition uses it.
		bool Met(string when, Layer l)
		{
			if (when == null)
				return l.time >= l.current.length;
			int eq = when.IndexOf('=');
			if (eq > 0)
				return GetBool(when.Substring(0, eq)) == (when.Substring(eq + 1) == "true");
			if (!GetBool(when))
				return false;
			m_Params[when] = 0f;
			return true;
		}

		// One frame of every layer: a transition (any-state ones first), else time, events and OnStateUpdate.
		internal void Tick(float dt)
		{
			for (int i = 0; i < m_Layers.Count; i++)
			{
				Layer l = Current(i);
				if (l.current == null)
					continue;
				var t = l.transitions.FirstOrDefault(x => (x.from == null || x.from == l.current.name) && Met(x.when, l));
				// The state changes within one frame here, with no blend, unlike Unity, whose
				// transitions can blend over a duration.
				if (t.to != null)
				{
					Enter(i, t.to);
					continue;
				}
				float before = l.time;
				l.time += dt;
				foreach (var e in l.current.events)
					if (before < e.at * l.current.length && l.time >= e.at * l.current.length)
						Engine.SendAll(gameObject, e.method);
				foreach (StateMachineBehaviour b in l.current.behaviours)
					b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(i), i);
			}
		}

		// Each copy gets its own parameters, state and behaviours, as each Animator in Unity does.
		internal override void OnClone()
		{
			base.OnClone();
			m_Params = new Dictionary<string, float>(m_Params);
			m_Layers = m_Layers.Select(l => new Layer
			{
				name = l.name,
				transitions = l.transitions,
				states = l.states.Select(s => new State
				{
					name = s.name,
					length = s.length,
					events = s.events,
					behaviours = s.behaviours.Select(b => (StateMachineBehaviour)b.Copy()).ToArray()
				}).ToList()
			}).ToList();
		}
	}

	public struct AnimatorStateInfo
	{
		string m_Layer, m_State;

		public float normalizedTime { get; }

		internal AnimatorStateInfo(string layer, string state, float normalizedTime)
		{
			m_Layer = layer;
			m_State = state;
			this.normalizedTime = normalizedTime;
		}

		// Takes the state's name alone or with its layer: "Action.Empty".
		public bool IsName(string name) { return m_State != null && (name == m_State || name == m_Layer + "." + m_State); }

		public override string ToString() { return m_Layer + "." + m_State; }
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
