/*
 * Applies a change to game state after Prepare and undoes it in Dispose. Build and move operations
 * push themselves onto a shared static stack and pop it again, so isActive and currentBuilding
 * reflect the innermost running one, and nested operations must end in reverse order. The
 * population operation swaps in an empty Population without touching the stack. Each operation
 * calls Update on the default CachedValueManager both at the start and after restoring state.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using President.Models.Defs;
using System;

namespace President.Models
{
	public abstract class TemporaryOperation : IDisposable
	{
		/// <summary>
		/// Static and shared by every instance; Dispose pops the top entry whichever operation
		/// calls it.
		/// </summary>
		public static Stack<BuildingsTemporaryOperation> stack = new Stack<BuildingsTemporaryOperation>();
		
		public static bool isActive { get { return stack.Count > 0; } }
		
		public abstract void Prepare();
		public abstract void Dispose();
	}
	
	public abstract class BuildingsTemporaryOperation : TemporaryOperation
	{
		protected Buildings m_buildings;
		protected UserModel m_user;
		
		public abstract BuildingModel model { get; }
		
		protected BuildingsTemporaryOperation(Buildings buildings, UserModel user)
		{
			m_buildings = buildings;
			m_user = user;
		}
	}
	
	public class BuildTemporaryOperation : BuildingsTemporaryOperation
	{
		private BuildingParameterDef m_param;
		private Vector2 m_pos;
		private bool m_rot;
		
		private BuildingModel m_newModel;
		
		public override BuildingModel model { get { return m_newModel; } }
		/// <summary>
		/// Peeks at the top operation, which may be a move rather than a build; throws
		/// InvalidOperationException when no operation is active.
		/// </summary>
		public static BuildingModel currentBuilding { get { return stack.Peek().model; } }
		
		public BuildTemporaryOperation(Buildings buildings, UserModel user,
									   BuildingParameterDef param, Vector2 pos, bool rot) : base(buildings, user)
		{
			m_param = param;
			m_pos = pos;
			m_rot = rot;
		}
		
		public override void Prepare()
		{
			CachedValueManager.defaultManager.Update();
		
			stack.Push(this);
			
			
			// The temporary building is marked completed, then managed and weakly added; Dispose
			// removes it in the reverse order.
			m_newModel = new BuildingModel(m_param, (int)m_pos.x, (int)m_pos.y, m_rot, "HOGE", user: m_user);
			m_newModel.completed = true;
			
			m_buildings.Manage(m_newModel);
			m_buildings.AddWeak(m_newModel);
		}
		
		public override void Dispose()
		{
			m_buildings.RemoveWeak(m_newModel);
			m_buildings.Unmanage(m_newModel);
			
			stack.Pop();
			
			CachedValueManager.defaultManager.Update();
		}
	}
	
	public class MoveTemporaryOperation : BuildingsTemporaryOperation
	{
		private Dictionary<IBuildingMoving, bool> m_lastRotations = new Dictionary<IBuildingMoving, bool>();
		private Dictionary<IBuildingMoving, Vector2> m_lastPositions = new Dictionary<IBuildingMoving, Vector2>();
		
		private List<IBuildingMoving> m_buildingMovings;
		
		/// <summary>
		/// Reports the first moved building's source; throws if the operation was created with no
		/// movings.
		/// </summary>
		public override BuildingModel model { get { return m_buildingMovings.First().source; } }
		
		public MoveTemporaryOperation(Buildings buildings, UserModel user, IEnumerable<IBuildingMoving> movings) : base(buildings, user)
		{
			m_buildingMovings = movings.ToList();
		}
		
		public override void Prepare()
		{
			CachedValueManager.defaultManager.Update();
		
			stack.Push(this);
			
			// Original positions and rotations are saved before anything changes, so Dispose can
			// put each building back. After that, all buildings are unmanaged, then all moved,
			// then all managed again, each in a separate pass.
			m_buildingMovings.ForEach(x =>
			{
				m_lastPositions[x] = x.source.pos;
				m_lastRotations[x] = x.source.rotation;
			});
			m_buildingMovings.ForEach(x => m_buildings.Unmanage(x.source));
			m_buildingMovings.ForEach(x => x.source.Modify(x.pos, x.rotation, supress: true));
			m_buildingMovings.ForEach(x => m_buildings.Manage(x.source));
		}
		
		public override void Dispose()
		{
			m_buildingMovings.ForEach(x => m_buildings.Unmanage(x.source));
			m_buildingMovings.ForEach(x => x.source.Modify(m_lastPositions[x], m_lastRotations[x], supress: true));
			m_buildingMovings.ForEach(x => m_buildings.Manage(x.source));
			
			stack.Pop();
			
			CachedValueManager.defaultManager.Update();
		}
	}
	
	public class PopulationTemporaryOperation : TemporaryOperation
	{
		private Population m_lastPopulation;
		private UserModel m_user;

		public PopulationTemporaryOperation(UserModel user)
		{
			m_user = user;
		}
		
		public override void Prepare()
		{
			CachedValueManager.defaultManager.Update();
		
			// Keeps the current population object and installs a fresh one; Dispose puts the kept
			// object back.
			m_lastPopulation = m_user.population;
			m_user.SetPopulation(new Population());
		}
		
		public override void Dispose()
		{
			m_user.SetPopulation(m_lastPopulation);
			
			CachedValueManager.defaultManager.Update();
		}
	}
}
