/*
 * Bundles serialized conditions and game events into one trigger. Triggered checks each non-null
 * condition in list order and returns at the first that fails; otherwise it runs each non-null
 * event in order, passing the same ActionData. The Add overloads return the action, so calls can
 * be chained. ActionData is a string-keyed bag that conditions and events read from, and
 * CommonKeys holds the usual key strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable] 
public class Action 
{  
    [SerializeField]
    private List<Condition> Conditions  = new List<Condition>();
    [SerializeField]
    private List<GameEvent> Events = new List<GameEvent>();

    public Action Add(Condition condition)
    {
        Conditions.Add(condition);
        return this;
    }

    public Action Add(GameEvent gameEvent)
    {
        Events.Add(gameEvent);
        return this;
    }

    /// <summary>
    /// Executes the action
    /// </summary>
    public void Triggered(ActionData data)
    {
        foreach (var condition in Conditions)
        {
            // Null entries are skipped, so an empty or all-null list lets every event run.
            // Conditions after a failing one are not evaluated, which matters for conditions with
            // side effects.
            if (condition != null && !condition.IsSatisfied(data))
            {
                return;
            }
        }
        if (Events != null)
        {
            foreach (var gameEvent in Events)
            {
                if (gameEvent != null)
                {
                    gameEvent.Execute(data);
                }
            }
        }
    }

    /// <summary>
    /// Matches the exact runtime type only; subclasses of eventType do not count.
    /// </summary>
    public bool ContainsEventType(System.Type eventType)
    {
        foreach (GameEvent eventInList in Events)
        {
            if (eventInList != null && eventInList.GetType() == eventType)
            {
                return true;
            }
        }
        return false;
    }

    public class CommonKeys
    {
        public const string Player = "player";
        public const string GameObject = "gameobject";
        public const string Used = "isUsingObject";
        public const string NPC = "npc";
        public const string MergedItem = "mergeItem";
        public const string CallingAction = "callingAction";
    }
    
    public class ActionData
    {
        private Dictionary<string, object> data;
        public ActionData()
        {
            data = new Dictionary<string, object>();
        }

        public void Add(string key, object val)
        {
            // The indexer overwrites, so adding the same key twice keeps the last value instead of
            // throwing.
            data[key] = val;
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        public object Get(string key)
        {
            // Throws KeyNotFoundException for an absent key; check ContainsKey first when the key
            // is optional.
            return data[key];
        }
    }
}
