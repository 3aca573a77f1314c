// Stand-in for the engine's Behaviour (UnityEngine): a component that can be enabled and disabled (OnEnable/OnDisable for scripts).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				SceneRegistry.EnabledChanged(this, value);
			}
		}
	}
}
