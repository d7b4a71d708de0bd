// Stand-in for Unity's NavMesh, NavMeshAgent and NavMeshPath: plain, written from this project's callers.
// There is no baked mesh: every point is walkable and an agent's path is the straight line to its destination, on
// the level floor it stands on (a destination above or below it is taken at the agent's height).
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	// Moves straight to its destination at its speed, turning to face where it goes while updateRotation is set.
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, radius = 0.5f;
		public bool updateRotation = true;
		public NavMeshPathStatus pathStatus = NavMeshPathStatus.PathComplete;
		public Vector3 velocity { get; private set; }
		public Vector3 destination { get; private set; }
		bool m_HasPath, m_Stopped;

		public NavMeshPath path
		{
			get { return new NavMeshPath { corners = m_HasPath ? new[] { transform.position, destination } : new Vector3[0] }; }
		}

		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

		public bool SetDestination(Vector3 target)
		{
			destination = new Vector3(target.x, transform.position.y, target.z);
			m_HasPath = true;
			return true;
		}

		public void ResetPath() { m_HasPath = false; velocity = Vector3.zero; }
		public void Stop(bool stopUpdates) { m_Stopped = true; velocity = Vector3.zero; }
		public void Resume() { m_Stopped = false; }
		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		void Update()
		{
			if (!m_HasPath || m_Stopped) return;
			Vector3 from = transform.position;
			transform.position = Vector3.MoveTowards(from, destination, speed * Time.deltaTime);
			Vector3 moved = transform.position - from;
			velocity = Time.deltaTime > 0 ? moved / Time.deltaTime : Vector3.zero;
			if (updateRotation && new Vector3(moved.x, 0, moved.z).magnitude > 1e-4f)
				transform.rotation = Quaternion.LookRotation(new Vector3(moved.x, 0, moved.z));
			if (transform.position == destination) { m_HasPath = false; velocity = Vector3.zero; }
		}
	}
}
