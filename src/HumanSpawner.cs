/*
 * Awake loads the civilian prefab from Resources and creates m_NumberOfHumansToSpawn copies,
 * calling OnPrefabInstantiated on each. Changing NumberOfHumansToSpawn after Awake does not change
 * how many are created.
 */
using UnityEngine;
using System.Collections.Generic;

public class HumanSpawner : MonoBehaviour {
	protected const string HUMAN_BUILDER_PATH ="Prefabs/Game/Civilians/Civilian";
	[SerializeField()]
	protected int m_NumberOfHumansToSpawn = 5;
	public int NumberOfHumansToSpawn{
		get{ return m_NumberOfHumansToSpawn;}
		set{ m_NumberOfHumansToSpawn = value;}
	}
	protected List<HumanBuilder> m_Builders = new List <HumanBuilder>();
	protected void Awake(){
		for (int i = 0; i < m_NumberOfHumansToSpawn; i++) {
			var ctx =  Instantiate(Resources.Load<CivilianContext>(HUMAN_BUILDER_PATH));
			ctx.OnPrefabInstantiated();
		}
	}
}
