// Stand-in for Unity 5's NavMeshAgent (global namespace): walks straight to its destination at speed, one step a frame.
using UnityEngine;

public class NavMeshAgent : MonoBehaviour
{
	public float speed = 3.5f;

	private Vector3 mDestination;
	private bool hasPath;
	private bool stopped;

	public bool SetDestination(Vector3 target)
	{
		mDestination = target;
		hasPath = true;
		return true;
	}

	/// <summary>Stands still until the agent is disabled and enabled again (src never resumes it otherwise).</summary>
	public void Stop() { stopped = true; }

	private void OnDisable() { hasPath = false; stopped = false; }

	private void Update()
	{
		if (!hasPath || stopped) return;
		Vector3 to = mDestination - transform.position;
		float step = speed * Time.deltaTime;
		if (to.magnitude <= step) { transform.position = mDestination; hasPath = false; return; }
		Vector3 dir = to.normalized;
		transform.position += dir * step;
		Vector3 flat = new Vector3(dir.x, 0f, dir.z);
		if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
	}
}
