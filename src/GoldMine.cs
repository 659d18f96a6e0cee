/*
 * Gives each visitor a slot tied to one spawn point and returns that point's position. A visitor
 * that already has a slot gets the same one again. Awake must run before SetSlot.
 */
using UnityEngine;

public class GoldMine : MonoBehaviour
{
	[SerializeField] Transform[] spawnPoints;

	President.Grid.Visitor[] visitorSlots;

	void Awake()
	{
		// There is one slot per spawn point, so a slot index also indexes spawnPoints.
		visitorSlots = new President.Grid.Visitor[spawnPoints.Length];
	}

	public void SetSlot(President.Grid.Visitor visitor, out Vector3 slotPos)
	{
		// 自分の順番がきまっていれば、それを返す
		var slotNo = System.Array.FindIndex(visitorSlots, v=>v == visitor);
		
		if(slotNo < 0)
		{
			// 空いているスロットにVisitorを設定する
			slotNo = System.Array.FindIndex(visitorSlots, v => v == null);
			
			if(slotNo < 0)
			{
				// 空きスロットはないはずなので一番最後のVisiterに対応させて茶を濁す。
				slotNo = visitorSlots.Length -1;
			}
		}
		
		visitorSlots[slotNo] = visitor;
		slotPos = spawnPoints[slotNo].position;
	}
}
