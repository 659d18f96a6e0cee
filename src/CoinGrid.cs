/*
 * Pulls every particle of the attached particle system toward a building found by ID among the
 * current user's buildings. When the count of particles that have lived at least one frame drops,
 * it plays a sound and the building's collect animation. The building is looked up lazily in
 * LateUpdate and cached. Nothing happens until both a current user and a matching building exist.
 */
using UnityEngine;
using System.Linq;
using President.Grid;


public class CoinGrid : MonoBehaviour
{
	[SerializeField]
	private int GoalBuildingId; //徴収するビルのID
	
	[SerializeField]
	private Vector3 GoalOffset = Vector3.zero;
	
	[SerializeField]
	private float CollectDuration = 0.3f;
	private Building building;
	
	[SerializeField]
	private Animator Highlight;
	[SerializeField]
	private string SoundName;
	
	[SerializeField]
	private AnimationCurve CollectAnimation;
	
	[SerializeField]
	private AnimationCurve ScaleUpAnimation;
	[SerializeField]
	private float ScaleUpAnimationDuration;
	
	
	
	
	ParticleSystem.Particle[] particles;
	public void Start()
	{
		// The buffer is sized to the system's maximum, so GetParticles can always copy every live
		// particle into it.
		particles = new ParticleSystem.Particle[particleSystem.maxParticles];
	}
	
	int lastCount;
	
	void LateUpdate()
	{
		if (building == null)
		{
			var user = President.SingletonBehaviour<President.Grid.GridFacade>.Instance.currentUser;
			if (user == null) return;
			
			// Both the user ID and the building ID must match. On a miss, the lookup is repeated
			// on the next frame.
			building = 
				President.SingletonBehaviour<President.Grid.GridFacade>.Instance.buildings
					.FirstOrDefault(x=>x.buildingModel.user.id == user.id
							&&x.buildingModel.buildingId==GoalBuildingId);
			if (building == null) return;
		}
		
		var goal = building.transform;
		
		// hitted starts at the live count and ends as the number of particles that were already
		// alive last frame.
		var count = particleSystem.GetParticles(particles);
		
		var hitted = count;
		
		var goalPos = goal.position + GoalOffset;
		
		for (int i = 0; i < count; ++i)
		{
			//新しく生成された。。
			if (particles[i].velocity == Vector3.zero)
			{
				particles[i].velocity = Vector3.up * 0.01f;
				hitted--;
			}
			
			// t runs from 0 at spawn to 1 at death. For example, 0.25 s left of 1 s gives 0.75
			// before the curve is applied. Each frame lerps from the already moved position, so
			// particles close in faster than t alone suggests.
			float t = 1 - particles[i].lifetime / particles[i].startLifetime;
			t = CollectAnimation.Evaluate(t);
			
			particles[i].position =
				Vector3.Lerp(particles[i].position, goalPos, t);
		}
		particleSystem.SetParticles(particles, count);
		
		// Example: 5 counted particles last frame, and now 3 old plus 2 new gives hitted 3. Since
		// 3 < 5, the effect plays.
		if (hitted < lastCount)
		{
			Singleton<SoundManager>.Instance.PlaySE(SoundName, -1f, 0f, false);
			building.GetComponent<President.Grid.BuildingAnimationPlayer>().PlayCollectItemAnimation();
		}
		
		lastCount = hitted;
	}
}
