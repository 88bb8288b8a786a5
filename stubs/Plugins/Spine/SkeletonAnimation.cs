// Stand-in for the Spine runtime (no renderer): the SkeletonAnimation component keeps the animation set on it (by
// AnimationName or its state) and runs its AnimationState on the frame loop, where an animation is over at the next frame.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	/// <summary>The animation it plays on track 0 when it wakes (view files set it as "AnimationName").</summary>
	[SerializeField] string m_AnimationName = "";
	public bool loop;
	public float timeScale = 1;
	Spine.AnimationState m_State;
	Spine.Skeleton m_Skeleton;

	public Spine.AnimationState state { get { InitializeState(); return m_State; } }
	public Spine.Skeleton skeleton { get { InitializeState(); return m_Skeleton; } }

	/// <summary>The animation on track 0. Setting a name plays it (unless it is the one playing); null or "" clears the track.</summary>
	public string AnimationName
	{
		get
		{
			if (m_State == null) return m_AnimationName;
			Spine.TrackEntry current = m_State.GetCurrent(0);
			return current == null ? null : current.AnimationName;
		}
		set
		{
			m_AnimationName = value ?? "";
			if (m_State == null) return;
			Spine.TrackEntry current = m_State.GetCurrent(0);
			if (string.IsNullOrEmpty(value)) m_State.ClearTrack(0);
			else if (current == null || current.AnimationName != value) m_State.SetAnimation(0, value, loop);
		}
	}

	void Awake() { InitializeState(); }

	void Update()
	{
		// Only advances the state by the scaled frame time; unlike the Spine runtime, nothing
		// applies it to the skeleton.
		if (m_State != null) m_State.Update(Time.deltaTime * timeScale);
	}

	void InitializeState()
	{
		if (m_State != null) return;
		m_State = new Spine.AnimationState();
		m_Skeleton = new Spine.Skeleton();
		if (!string.IsNullOrEmpty(m_AnimationName)) m_State.SetAnimation(0, m_AnimationName, loop);
	}
}
