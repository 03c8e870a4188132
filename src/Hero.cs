using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero of the night battle: it comes in at an entrance and walks from room to room, the shortest
/// way to the demon lord's room, stopping to fight wherever monsters stand.
/// </summary>
public class Hero : Unit
{
	// Screen units a second at a speed of 1.
	const float fMoveSpeed = 150f;

	// Where it walks to, and whether that is a door (else the middle of nowArea).
	Vector2 vGoal;
	bool bGoalDoor;

	void Start()
	{
		pageDefence page = pageDefence.obj;
		List<Transform> listEntrance = new List<Transform>(page.dictStartPos.Keys);
		Transform trEntrance = listEntrance[GC.GetRandom(0, listEntrance.Count)];
		transform.position = trEntrance.position;
		vGoal = page.dictStartPos[trEntrance];
		bGoalDoor = true;
		isMoving = true;
	}

	protected override void Update()
	{
		if (isFighting && isMoving)
			Walk();
		else if (isFighting && nowArea != null && !HasEnemy() && nowArea.scRoom != pageDefence.obj.MWRoom)
			LeaveRoom();
		base.Update();
	}

	void Walk()
	{
		Vector2 vPos = Vector2.MoveTowards(transform.position, vGoal, fMoveSpeed * GC.fHeroSpeed * Time.deltaTime);
		transform.position = vPos;
		if (vPos != vGoal)
			return;
		if (bGoalDoor)
		{
			// Through the door into the next area, towards its middle.
			nowArea = pageDefence.obj.GetNextArea(nowArea != null ? nowArea.uAreaUID : -1L, vGoal);
			vGoal = nowArea.transform.position;
			bGoalDoor = false;
			return;
		}
		isMoving = false;
		if (nowArea.scRoom != null)
			nowArea.scRoom.OnHeroEnter(this);
	}

	// To the door of the first step on the shortest way to the demon lord's room.
	public void LeaveRoom()
	{
		Area areaEnd = pageDefence.obj.MWRoom.scArea;
		Dictionary<Area, Vector2> dictFirstDoor = new Dictionary<Area, Vector2>();
		Queue<Area> queue = new Queue<Area>();
		queue.Enqueue(nowArea);
		dictFirstDoor[nowArea] = Vector2.zero;
		while (queue.Count > 0 && !dictFirstDoor.ContainsKey(areaEnd))
		{
			Area area = queue.Dequeue();
			foreach (Vector2 vDoor in area.arrDoor)
			{
				Area areaNext = pageDefence.obj.GetNextArea(area.uAreaUID, vDoor);
				if (areaNext == null || dictFirstDoor.ContainsKey(areaNext))
					continue;
				dictFirstDoor[areaNext] = area == nowArea ? vDoor : dictFirstDoor[area];
				queue.Enqueue(areaNext);
			}
		}
		if (!dictFirstDoor.ContainsKey(areaEnd))
			return;
		if (nowArea.scRoom != null)
			nowArea.scRoom.listHero.Remove(this);
		vGoal = dictFirstDoor[areaEnd];
		bGoalDoor = true;
		isMoving = true;
	}
}
