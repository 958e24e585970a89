using System.Collections.Generic;

namespace DALTETEC.Core.FSM
{
	/// <summary>
	/// A finite-state machine. Each state has an enter, an exec and an exit function; the owner
	/// passed to them is this object.
	/// </summary>
	public class Object<TOwner, TState>
	{
		/// <summary>
		/// time is the seconds spent in the state so far: 0 on enter.
		/// </summary>
		public delegate void Function(TOwner self, float time);

		protected class StateFunctions
		{
			public Function enter;
			public Function exec;
			public Function exit;
		}

		protected Dictionary<TState, StateFunctions> states = new Dictionary<TState, StateFunctions>();
		protected TState state;
		protected bool hasState = false;
		protected float stateStartTime;

		public void AddState(TState id, Function onEnter, Function onExec, Function onExit)
		{
			StateFunctions functions = new StateFunctions();
			functions.enter = onEnter;
			functions.exec = onExec;
			functions.exit = onExit;
			states[id] = functions;
		}

		/// <summary>
		/// Setting it runs the exit function of the current state, then the enter function of the
		/// new one, at once. Setting the current state again leaves and enters it again. The first
		/// assignment only enters. A state without functions is entered and left silently.
		/// </summary>
		public TState State
		{
			get { return state; }
			set
			{
				StateFunctions functions;
				if (hasState && states.TryGetValue(state, out functions))
				{
					functions.exit((TOwner)(object)this, StateTime);
				}

				state = value;
				hasState = true;
				stateStartTime = TimeManager.Instance.MasterSource.TotalTime;

				if (states.TryGetValue(state, out functions))
				{
					functions.enter((TOwner)(object)this, 0.0f);
				}
			}
		}

		protected float StateTime
		{
			get { return TimeManager.Instance.MasterSource.TotalTime - stateStartTime; }
		}

		/// <summary>
		/// Runs the exec function of the current state. Called once a frame.
		/// </summary>
		public void Update()
		{
			StateFunctions functions;
			if (hasState && states.TryGetValue(state, out functions))
			{
				functions.exec((TOwner)(object)this, StateTime);
			}
		}
	}
}
