using UnityEngine;
using System.Collections;

/// <summary>
/// Reports the game's progress to the analytics service: each call queues one design event with
/// an id like "Item:Pickup:key", plus the player's position when a player is given.
/// </summary>
public class GameAnalyticsManager : Singleton<GameAnalyticsManager>
{
	private bool userSetUp;

	/// <summary>
	/// Default values (the player was not asked) are sent only while no user has been set up.
	/// </summary>
	public void SetupUser(int birthYear, GA_User.Gender gender, bool isDefault)
	{
		if (isDefault && userSetUp)
		{
			return;
		}
		new GA_User().NewUser(gender, birthYear, null);
		userSetUp = true;
	}

	public void Checkpoint(string checkpoint)
	{
		newEvent("Checkpoint:" + checkpoint, null);
	}

	public void DialogSelect(string textID)
	{
		newEvent("Dialogue:Select:" + textID, null);
	}

	public void StartDialog()
	{
		newEvent("Dialogue:Start", null);
	}

	public void SwitchDialogueNPC(string dialogue)
	{
		newEvent("Dialogue:Switch:" + dialogue, null);
	}

	public void EnterRoom(Player player, Door door)
	{
		newEvent("Room:Enter:" + door.roomOnEnter.name, player);
	}

	public void ExitRoom(Player player, Door door)
	{
		newEvent("Room:Exit:" + door.OwnRoom.name, player);
	}

	public void GiveItem(Player player, Item item)
	{
		newEvent("Item:Give:" + item.ItemName, player);
	}

	public void ItemPickup(Player player, Item item)
	{
		newEvent("Item:Pickup:" + item.ItemName, player);
	}

	public void UseItemOnItem(Player player, Item item, GameObject target)
	{
		newEvent("Item:Use:" + item.ItemName + ":" + target.name, player);
	}

	private void newEvent(string eventID, Player player)
	{
		Hashtable data = new Hashtable();
		data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventID);
		if (player != null)
		{
			Vector3 position = player.transform.position;
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.X], position.x);
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Y], position.y);
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Z], position.z);
		}
		GA_Queue.AddItem(data, GA_Submit.CategoryType.GA_Event, false);
	}
}
