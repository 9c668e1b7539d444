/*
 * Plays a feedback clip when the action data holds a merged item equal to the configured item. It
 * does nothing if no item container is set or if the data has no mergeItem entry.
 */
using UnityEngine;

public class PlayMergeSound : GameEvent {
    [SerializeField]
    private string clipName;
    [SerializeField]
    private ItemContainer item;

    public override void Execute (Action.ActionData data) {
        base.Execute(data);
        if (item == null) {
            return;
        }
        if (data.ContainsKey("mergeItem")) {
            Item mergedItem = data.Get("mergeItem") as Item;
            if(mergedItem.ItemEquals(item.Item))
            {
                SoundManager.Instance.PlayClip(clipName, SoundGroup.GROUP.Feedback, null);
            }
        }
    }
}
