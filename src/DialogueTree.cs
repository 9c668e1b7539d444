/*
 * Drives branching NPC conversations from a table of conversations whose nodes point to each other
 * by index. SelectDialogue picks the conversation named by the NPC's current dialogue, puts the
 * cursor on node 0 and runs that node's events. The caller then alternates two calls: GetDialogue
 * returns the current line and, on a second call at a branching node, the reply options, and
 * PickOption takes back one of the returned keys and moves the cursor. Text comes from TextManager
 * by key, node events run through GameEvent objects, and picks are reported to
 * GameAnalyticsManager. The cursor, speaker flag, carried mood and pass flag are fields, so one
 * component runs one conversation at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Unity calls Start once before the component's first update, and Start looks up the player.
/// SelectDialogue has to run before GetDialogue, PickOption, EndDialogue, GetColor or
/// CurrentDialogue. Each of those reads currentConversation or npc, only SelectDialogue sets them,
/// and before that the reads throw NullReferenceException.
/// </summary>
public class DialogueTree : MonoBehaviour
{
    //name of dialogues we have
    public enum Dialogue
    {
        /// <summary>
        /// With None at -1, the other names count up from 0 in declaration order: Turtle_Dialogue_1
        /// is 0, Beaver_Dialogue_1 is 3, Beaver_Dialogue_8 is 16 and Turtle_Dialogue_4 is 23. Unity
        /// saves enum fields by their number, so a name inserted before existing ones shifts every
        /// later value and changes which conversation saved Conversation.name values refer to. New
        /// names go at the end.
        /// </summary>
        None = -1,

        //Turtle
        Turtle_Dialogue_1,
        Turtle_Dialogue_2,
        Turtle_Dialogue_3,

        //Beaver
        Beaver_Dialogue_1,
        Beaver_Dialogue_2,
        Beaver_Dialogue_3,
        Beaver_Dialogue_4,
        Beaver_Dialogue_5,
        Beaver_Dialogue_6,
        Beaver_Dialogue_7,

        //Rat
        Rat_Dialogue_1,
        Rat_Dialogue_2,
        Rat_Dialogue_3,

        //Pig
        Pig_Dialogue_1,
        Pig_Dialogue_2,
        Pig_Dialogue_3,

        //Snow beaver
        Beaver_Dialogue_8,
        Beaver_Dialogue_9,

        //Snow Rat
        Rat_Dialogue_4,

        //Snow Pig
        Pig_Dialogue_4,
        Pig_Dialogue_5,

        //snow beaver 2
        Beaver_Dialogue_10,
        /// <summary>
        /// Beaver_Dialogue_10, Beaver_Dialogue_11 and Turtle_Dialogue_4 have no entry in the
        /// conversations initializer. An NPC set to one of them needs a matching entry in the
        /// serialized array before SelectDialogue can find it.
        /// </summary>
        Beaver_Dialogue_11,

        //intro turtle
        Turtle_Dialogue_4
         
    }

    /// <summary>
    /// Marks the end in a children array, and in currentDialogue it marks that no conversation is
    /// selected. Node indices start at 0, so -1 never clashes with a real child.
    /// </summary>
    public const int END_DIALOGUE = -1;
    
    //Player color
    [SerializeField]
    private Color playerColor = new Color(0.874509811f, 0.682352960f, 0.05882353f, 1f);
    //Reference to player
    private Player player;

    /// <summary>
    /// A named list of nodes, with nodes[0] as the root where SelectDialogue starts. It is
    /// serializable, so Unity saves it inside the conversations array and shows it in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    private class Conversation
    {
        /// <summary>
        /// SelectDialogue matches this against the NPC's current dialogue.
        /// </summary>
        public Dialogue name;
        /// <summary>
        /// SelectDialogue copies this into playerTalking to decide who says the root line. False,
        /// the default, gives the root line to the NPC.
        /// </summary>
        public bool playerStarts;
        /// <summary>
        /// Node indices are positions in this list, so inserting or removing a node shifts the
        /// target of every children entry that points past it.
        /// </summary>
        public List<Node> nodes;
    }

    /// <summary>
    /// Unity saves this array with the scene or prefab, and the saved copy replaces this
    /// initializer when the object loads. Changes here reach an existing object only when its
    /// component is reset. Nothing in this class resets the nodes' seen flags, so they keep their
    /// values across conversations.
    /// </summary>
    [SerializeField]
    private Conversation[] conversations = new Conversation[] 
    { 
        new Conversation()
        {
            // This entry has no nodes. An NPC whose current dialogue is None reaches it in
            // SelectDialogue, which then fails reading nodes[0] with ArgumentOutOfRangeException.
            name = Dialogue.None,
            nodes = new List<Node>()
        },
        //this->turtle_dialogue1
        new Conversation()
        {
            name = Dialogue.Turtle_Dialogue_1,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // The root line has four replies, and all of them join at node 5, whose only
                    // child ends the talk. With playerStarts unset the NPC speaks node 0. Picking
                    // key 3 makes PickOption jump past node 3 to its child 5 with playerTalking
                    // false, so node 5 is the NPC's. The next PickOption(5) sees END_DIALOGUE and
                    // returns false. Nodes 1 to 4 are only ever shown as options.
                    textID = "turtle_d1_0",
                    children = new int[]{ 1,2,3,4 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "turtle_d1_1",
                    children = new int[]{ 5 }
                },
                new Node()
                {
                    textID = "turtle_d1_2",
                    children = new int[]{ 5 }
                },
                new Node()
                {
                    textID = "turtle_d1_3",
                    children = new int[]{ 5 }
                },
                new Node()
                {
                    textID = "turtle_d1_4",
                    children = new int[]{ 5 }
                },
                new Node()
                {
                    textID = "turtle_d1_5",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                }
            }
        },
        //this->turtle_dialogue2
        new Conversation()
        {
             name = Dialogue.Turtle_Dialogue_2,
             nodes = new List<Node>() 
             { 
                    new Node()
                    {
                        // Replies 1 and 2 both lead to node 3, a menu of 4, 5, 6 and 28. Option 4
                        // runs through 7 and its replies 10 or 11 to 14. Option 5 runs through 8,
                        // 12 and 15, then replies 17 or 18 reach 21, whose replies 23 or 24 reach
                        // 25 or 26. Option 6 runs through 9, 13 and 16, then replies 19 or 20
                        // reach 22. Every branch ends at node 27, which offers the same menu
                        // again. Option 28 has END_DIALOGUE first, so picking it ends the talk
                        // without another line.
                        textID = "turtle_d2_0",
                        children = new int[]{ 1, 2 },
                        mood = DialogueAnimator.Mood.Mood2
                    },
                    new Node()
                    {
                        textID = "turtle_d2_1",
                        children = new int[]{ 3 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_2",
                        children = new int[]{ 3 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_3",
                        children = new int[]{ 4, 5, 6, 28 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_4",
                        children = new int[]{ 7 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_5",
                        children = new int[]{ 8 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_6",
                        children = new int[]{ 9 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_7",
                        children = new int[]{ 10, 11 },
                        mood = DialogueAnimator.Mood.Mood5
                    },
                    new Node()
                    {
                        textID = "turtle_d2_8",
                        children = new int[]{ 12 },
                        mood = DialogueAnimator.Mood.Mood3
                    },
                    new Node() 
                    {
                        textID = "turtle_d2_9",
                        children = new int[]{ 13 },
                        mood = DialogueAnimator.Mood.Mood1
                    },
                    new Node()
                    {
                        textID = "turtle_d2_10",
                        children = new int[]{ 14 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_11",
                        children = new int[]{ 14 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_12",
                        children = new int[]{ 15 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_13",
                        children = new int[]{ 16 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_14",
                        children = new int[]{ 27 },
                        mood = DialogueAnimator.Mood.Mood1
                    },
                    new Node()
                    {
                        textID = "turtle_d2_15",
                        children = new int[]{ 17, 18 },
                        mood = DialogueAnimator.Mood.Mood4
                    },
                    new Node()
                    {
                        textID = "turtle_d2_16",
                        children = new int[]{ 19, 20 },
                        mood = DialogueAnimator.Mood.Mood4
                    },
                    new Node()
                    {
                        textID = "turtle_d2_17",
                        children = new int[]{ 21 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_18",
                        children = new int[]{ 21 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_19",
                        children = new int[]{ 22 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_20",
                        children = new int[]{ 22 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_21",
                        children = new int[]{ 23, 24 },
                        mood = DialogueAnimator.Mood.Mood4
                    },
                    new Node()
                    {
                        textID = "turtle_d2_22",
                        children = new int[]{ 27 },
                        mood = DialogueAnimator.Mood.Mood5
                    },
                    new Node()
                    {
                        textID = "turtle_d2_23",
                        children = new int[]{ 25 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_24",
                        children = new int[]{ 26 }
                    },
                    new Node()
                    {
                        textID = "turtle_d2_25",
                        children = new int[]{ 27 },
                        mood = DialogueAnimator.Mood.Mood5
                    },
                    new Node()
                    {
                        textID = "turtle_d2_26",
                        children = new int[]{ 27 },
                        mood = DialogueAnimator.Mood.Mood2
                    },
                    new Node()
                    {
                        textID = "turtle_d2_27",
                        children = new int[]{ 4, 5, 6, 28 },
                        LockTalker = true
                    },
                    new Node()
                    {
                        textID = "turtle_d2_28",
                        children = new int[] { END_DIALOGUE },
                    }
             }
        },
        //this->turtle_dialogue3
        new Conversation()
        {
             name = Dialogue.Turtle_Dialogue_3,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // Reuses Turtle_Dialogue_2's text keys 21 and 23 to 26 with its own indices, so
                    // branch targets here differ from those in Turtle_Dialogue_2.
                    textID = "turtle_d2_21",
                    children = new int[]{ 1, 2 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "turtle_d2_23",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "turtle_d2_24",
                    children = new int[]{ 4 }
                },
                new Node()
                {
                    textID = "turtle_d2_25",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood5
                },
                new Node()
                {
                    textID = "turtle_d2_26",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood2
                }
             }
        },
        //this->beaver_dialogue1
        new Conversation()
        {
            name = Dialogue.Beaver_Dialogue_1,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Of the four opening replies, 2 and 3 go to node 6, which ends the talk after
                    // one line. Reply 1 runs 5 and 8 to 10, and reply 4 runs 7 and 9 to 11. At 11,
                    // reply 14 jumps back to node 10, while reply 15 has END_DIALOGUE first and
                    // ends the talk at once. From 10 either reply reaches 16, then the talk goes
                    // through 19 and 20 to 21, which ends it.
                    textID = "beaver_d1_0",
                    children = new int[]{ 1,2,3,4 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d1_1",
                    children = new int[]{ 5 }
                },
                new Node()
                {
                    textID = "beaver_d1_2",
                    children = new int[]{ 6 }
                },
                new Node()
                {
                    textID = "beaver_d1_3",
                    children = new int[]{ 6 }
                },
                new Node()
                {
                    textID = "beaver_d1_4",
                    children = new int[]{ 7 }
                },
                new Node()
                {
                    textID = "beaver_d1_5",
                    children = new int[]{ 8 }
                },
                new Node()
                {
                    textID = "beaver_d1_6",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d1_7",
                    children = new int[]{ 9 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d1_8",
                    children = new int[]{ 10 }
                },
                new Node()
                {
                    textID = "beaver_d1_9",
                    children = new int[]{ 11 }
                },
                new Node()
                {
                    textID = "beaver_d1_10",
                    children = new int[]{ 12,13 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d1_11",
                    children = new int[]{ 14,15 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d1_12",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "beaver_d1_13",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "beaver_d1_14",
                    children = new int[]{ 10 }
                },
                new Node()
                {
                    textID = "beaver_d1_15",
                    children = new int[]{ END_DIALOGUE }
                },
                new Node()
                {
                    textID = "beaver_d1_16",
                    children = new int[]{ 17,18 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d1_17",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "beaver_d1_18",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "beaver_d1_19",
                    children = new int[]{ 20 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "beaver_d1_20",
                    children = new int[]{ 21 }
                },
                new Node()
                {
                    textID = "beaver_d1_21",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood4
                }
            }
        },
        //this->beaver_dialogue2
        new Conversation()
        {
             name = Dialogue.Beaver_Dialogue_2,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // A long chain of two- and three-way choices that mostly merge again: nodes 3
                    // and 4 share replies 5 and 6, and nodes 19 and 20 share replies 21 and 22.
                    // Node 16 has no mood, so it shows the carried one: leaving node 12 carries
                    // Mood4, and node 16 is shown with Mood4. Node 35, reached from 32, 33 or 34,
                    // is a SpecialEffect node, so its line is white and its events run when
                    // PickOption arrives there. Node 40 ends the talk.
                    textID = "beaver_d2_0",
                    children = new int[]{ 1,2 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "beaver_d2_1",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "beaver_d2_2",
                    children = new int[]{ 4 }
                },
                new Node()
                {
                    textID = "beaver_d2_3",
                    children = new int[]{ 5,6 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "beaver_d2_4",
                    children = new int[]{ 5,6 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d2_5",
                    children = new int[]{ 7 }
                },
                new Node()
                {
                    textID = "beaver_d2_6",
                    children = new int[]{ 7 }
                },
                new Node()
                {
                    textID = "beaver_d2_7",
                    children = new int[]{ 8,9 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d2_8",
                    children = new int[]{ 10 }
                },
                new Node()
                {
                    textID = "beaver_d2_9",
                    children = new int[]{ 10 }
                },
                new Node()
                {
                    textID = "beaver_d2_10",
                    children = new int[]{ 11 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d2_11",
                    children = new int[]{ 12 }
                },
                new Node()
                {
                    textID = "beaver_d2_12",
                    children = new int[]{ 13,14,15 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "beaver_d2_13",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "beaver_d2_14",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "beaver_d2_15",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "beaver_d2_16",
                    children = new int[]{ 17,18 }
                },
                new Node()
                {
                    textID = "beaver_d2_17",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "beaver_d2_18",
                    children = new int[]{ 20 }
                },
                new Node()
                {
                    textID = "beaver_d2_19",
                    children = new int[]{ 21,22 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d2_20",
                    children = new int[]{ 21,22 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d2_21",
                    children = new int[]{ 23 }
                },
                new Node()
                {
                    textID = "beaver_d2_22",
                    children = new int[]{ 23 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d2_23",
                    children = new int[]{ 24,25 }
                },
                new Node()
                {
                    textID = "beaver_d2_24",
                    children = new int[]{ 26 }
                },
                new Node()
                {
                    textID = "beaver_d2_25",
                    children = new int[]{ 26 }
                },
                new Node()
                {
                    textID = "beaver_d2_26",
                    children = new int[]{ 27 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "beaver_d2_27",
                    children = new int[]{ 28 }
                },
                new Node()
                {
                    textID = "beaver_d2_28",
                    children = new int[]{ 29,30,31 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d2_29",
                    children = new int[]{ 32 }
                },
                new Node()
                {
                    textID = "beaver_d2_30",
                    children = new int[]{ 33 }
                },
                new Node()
                {
                    textID = "beaver_d2_31",
                    children = new int[]{ 34 }
                },
                new Node()
                {
                    textID = "beaver_d2_32",
                    children = new int[]{ 35 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d2_33",
                    children = new int[]{ 35 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d2_34",
                    children = new int[]{ 35 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "beaver_d2_35",
                    children = new int[]{ 36 },
                    mood = DialogueAnimator.Mood.Mood1,
                    SpecialEffect = true
                },
                new Node()
                {
                    textID = "beaver_d2_36",
                    children = new int[]{ 37,38,39 }
                },
                new Node()
                {
                    textID = "beaver_d2_37",
                    children = new int[]{ 40 }
                },
                new Node()
                {
                    textID = "beaver_d2_38",
                    children = new int[]{ 40 }
                },
                new Node()
                {
                    textID = "beaver_d2_39",
                    children = new int[]{ 40 }
                },
                new Node()
                {
                    textID = "beaver_d2_40",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood4
                }
             }
        },
        //this->beaver_dialogue3
        new Conversation()
        {
             name = Dialogue.Beaver_Dialogue_3,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // A single NPC line. One GetDialogue call returns it with no options, and
                    // PickOption(0) runs its events, reports it, ends the talk and returns false.
                    textID = "beaver_d3_0",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                }
             }
        },
        //this->beaver_dialogue4
        new Conversation()
        {
            name = Dialogue.Beaver_Dialogue_4,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Node 7 is both a follow-on line and an option. Reached from 4, it is shown
                    // as a line and continues to 8. At node 5, whose children are 7 and 9, it is
                    // offered as a reply, and picking it jumps straight to its child 8. Node 9
                    // works the same way, as a line after 6 or 8 and as a reply at 5, and it leads
                    // to 10. From 10 the talk passes 13 or 14 to 17. There, reply 19 ends at node
                    // 21, and reply 18 reaches 20 and finally 24.
                    textID = "beaver_d4_0",
                    children = new int[]{ 1, 2, 3 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "beaver_d4_1",
                    children = new int[]{ 4 }
                },
                new Node()
                {
                    textID = "beaver_d4_2",
                    children = new int[]{ 5 }
                },
                new Node()
                {
                    textID = "beaver_d4_3",
                    children = new int[]{ 6 }
                },
                new Node()
                {
                    textID = "beaver_d4_4",
                    children = new int[]{ 7 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "beaver_d4_5",
                    children = new int[]{ 7,9 }
                },
                new Node()
                {
                    textID = "beaver_d4_6",
                    children = new int[]{ 9 }
                },
                new Node()
                {
                    textID = "beaver_d4_7",
                    children = new int[]{ 8 }
                },
                new Node()
                {
                    textID = "beaver_d4_8",
                    children = new int[]{ 9 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d4_9",
                    children = new int[]{ 10 }
                },
                new Node()
                {
                    textID = "beaver_d4_10",
                    children = new int[]{ 11,12 }
                },
                new Node()
                {
                    textID = "beaver_d4_11",
                    children = new int[]{ 13 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d4_12",
                    children = new int[]{ 14 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "beaver_d4_13",
                    children = new int[]{ 15,16 }
                },
                new Node()
                {
                    textID = "beaver_d4_14",
                    children = new int[]{ 15,16 }
                },
                new Node()
                {
                    textID = "beaver_d4_15",
                    children = new int[]{ 17 }
                },
                new Node()
                {
                    textID = "beaver_d4_16",
                    children = new int[]{ 17 }
                },
                new Node()
                {
                    textID = "beaver_d4_17",
                    children = new int[]{ 18,19 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "beaver_d4_18",
                    children = new int[]{ 20 }
                },
                new Node()
                {
                    textID = "beaver_d4_19",
                    children = new int[]{ 21 }
                },
                new Node()
                {
                    textID = "beaver_d4_20",
                    children = new int[]{ 22,23 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d4_21",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d4_22",
                    children = new int[]{ 24 }
                },
                new Node()
                {
                    textID = "beaver_d4_23",
                    children = new int[]{ 24 }
                },
                new Node()
                {
                    textID = "beaver_d4_24",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood3
                }
            }
        },
        //this->beaver_dialogue5
        new Conversation()
        {
             name = Dialogue.Beaver_Dialogue_5,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // Three lines with no choices. With playerStarts unset, the speakers go NPC,
                    // player, NPC. Node 1 has no mood, so it is shown with Mood1, the root's mood,
                    // which SelectDialogue and then PickOption carry.
                    textID = "beaver_d5_0",
                    children = new int[]{ 1 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d5_1",
                    children = new int[]{ 2 }
                },
                new Node()
                {
                    textID = "beaver_d5_2",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood4
                }
             }
        },
        //this->beaver_dialogue6 
        new Conversation()
        {
            name = Dialogue.Beaver_Dialogue_6,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Five choice points in a row, each pair of replies meeting again. Replies 1
                    // or 2 lead to 3, 4 and 5. Replies 6 or 7 lead to 8 or 9, which both offer 10
                    // and 11. Those reach 12, whose replies 13 or 14 lead to 15 or 16. Both of
                    // those offer 17 and 18, which meet at 19, the end.
                    textID = "beaver_d6_0",
                    children = new int[]{ 1,2 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "beaver_d6_1",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "beaver_d6_2",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "beaver_d6_3",
                    children = new int[]{ 4 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d6_4",
                    children = new int[]{ 5 }
                },
                new Node()
                {
                    textID = "beaver_d6_5",
                    children = new int[]{ 6,7 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d6_6",
                    children = new int[]{ 8 }
                },
                new Node()
                {
                    textID = "beaver_d6_7",
                    children = new int[]{ 9 }
                },
                new Node()
                {
                    textID = "beaver_d6_8",
                    children = new int[]{ 10,11 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d6_9",
                    children = new int[]{ 10,11 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d6_10",
                    children = new int[]{ 12 }
                },
                new Node()
                {
                    textID = "beaver_d6_11",
                    children = new int[]{ 12 }
                },
                new Node()
                {
                    textID = "beaver_d6_12",
                    children = new int[]{ 13,14 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d6_13",
                    children = new int[]{ 15 }
                },
                new Node()
                {
                    textID = "beaver_d6_14",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "beaver_d6_15",
                    children = new int[]{ 17,18 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d6_16",
                    children = new int[]{ 17,18 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "beaver_d6_17",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "beaver_d6_18",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "beaver_d6_19",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                }
            }
        },
        //this->beaver_dialogue7
        new Conversation()
        {
            name = Dialogue.Beaver_Dialogue_7,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Two choice points: replies 1 or 2 meet at 3, whose replies 4 or 5 meet at 6,
                    // the end.
                    textID = "beaver_d7_0",
                    children = new int[]{ 1,2 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "beaver_d7_1",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "beaver_d7_2",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "beaver_d7_3",
                    children = new int[]{ 4,5 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "beaver_d7_4",
                    children = new int[]{ 6 }
                },
                new Node()
                {
                    textID = "beaver_d7_5",
                    children = new int[]{ 6 }
                },
                new Node()
                {
                    textID = "beaver_d7_6",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood4
                }
            }
        },
        //this->beaver_dialogue8
        new Conversation()
        {
             name = Dialogue.Beaver_Dialogue_8,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // A single line that ends the talk after one PickOption.
                    textID = "beaver_d8_0",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                }
             }
        },
        //this->beaver_dialogue9
        new Conversation()
        {
             name = Dialogue.Beaver_Dialogue_9,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // This reuses the key of Beaver_Dialogue_1's opening line, so GetText returns
                    // the same text and GameAnalyticsManager receives the same key as for that
                    // line. Here the line has no options and ends at once.
                    textID = "beaver_d1_0",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                }
             }
        },
        //this->rat_dialogue1
        new Conversation()
        {
            name = Dialogue.Rat_Dialogue_1,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Replies 1 and 2 lead to 3 or 4, which offer the same two replies, 5 and 6.
                    // Those lead to 7 or 8, each with two replies, and all four meet at 13. Nodes
                    // 13 and 16 each offer two more replies, and 19 and 20 both offer 21 and 22.
                    // Both of those have END_DIALOGUE first, so picking either ends the talk
                    // without another line. Node 3 has no mood and shows Mood1, carried from the
                    // root.
                    textID = "rat_d1_0",
                    children = new int[]{ 1,2 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "rat_d1_1",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "rat_d1_2",
                    children = new int[]{ 4 }
                },
                new Node()
                {
                    textID = "rat_d1_3",
                    children = new int[]{ 5,6 }
                },
                new Node()
                {
                    textID = "rat_d1_4",
                    children = new int[]{ 5,6 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "rat_d1_5",
                    children = new int[]{ 7 }
                },
                new Node()
                {
                    textID = "rat_d1_6",
                    children = new int[]{ 8 }
                },
                new Node()
                {
                    textID = "rat_d1_7",
                    children = new int[]{ 9,10 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "rat_d1_8",
                    children = new int[]{ 11,12 },
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "rat_d1_9",
                    children = new int[]{ 13 }
                },
                new Node()
                {
                    textID = "rat_d1_10",
                    children = new int[]{ 13 }
                },
                new Node()
                {
                    textID = "rat_d1_11",
                    children = new int[]{ 13 }
                },
                new Node()
                {
                    textID = "rat_d1_12",
                    children = new int[]{ 13 }
                },
                new Node()
                {
                    textID = "rat_d1_13",
                    children = new int[]{ 14,15 }
                },
                new Node()
                {
                    textID = "rat_d1_14",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "rat_d1_15",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "rat_d1_16",
                    children = new int[]{ 17,18 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "rat_d1_17",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "rat_d1_18",
                    children = new int[]{ 20 }
                },
                new Node()
                {
                    textID = "rat_d1_19",
                    children = new int[]{ 21,22 }
                },
                new Node()
                {
                    textID = "rat_d1_20",
                    children = new int[]{ 21,22 }
                },
                new Node()
                {
                    textID = "rat_d1_21",
                    children = new int[]{ END_DIALOGUE }
                },
                new Node()
                {
                    textID = "rat_d1_22",
                    children = new int[]{ END_DIALOGUE }
                },
            }
        },
        //this->rat_dialogue2
        new Conversation()
        {
             name = Dialogue.Rat_Dialogue_2,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // A single line that ends the talk after one PickOption.
                    textID = "rat_d2_0",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                }
             } 
        },
        //this->rat_dialogue3
        new Conversation()
        {
            name = Dialogue.Rat_Dialogue_3,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Eight choice points, and at most of them the pair of replies meets again at
                    // the next NPC line. Node 12 differs: reply 13 leads through 15 and 17, reply
                    // 14 through 16 and 18, and both paths meet at 19. After the replies at 25,
                    // the talk runs without choices from 28 to 32, where it ends.
                    textID = "rat_d3_0",
                    children = new int[]{ 1,2 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "rat_d3_1",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "rat_d3_2",
                    children = new int[]{ 3 }
                },
                new Node()
                {
                    textID = "rat_d3_3",
                    children = new int[]{ 4,5 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "rat_d3_4",
                    children = new int[]{ 6 }
                },
                new Node()
                {
                    textID = "rat_d3_5",
                    children = new int[]{ 6 }
                },
                new Node()
                {
                    textID = "rat_d3_6",
                    children = new int[]{ 7,8 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "rat_d3_7",
                    children = new int[]{ 9 }
                },
                new Node()
                {
                    textID = "rat_d3_8",
                    children = new int[]{ 9 }
                },
                new Node()
                {
                    textID = "rat_d3_9",
                    children = new int[]{ 10,11 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "rat_d3_10",
                    children = new int[]{ 12 }
                },
                new Node()
                {
                    textID = "rat_d3_11",
                    children = new int[]{ 12 }
                },
                new Node()
                {
                    textID = "rat_d3_12",
                    children = new int[]{ 13,14 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "rat_d3_13",
                    children = new int[]{ 15 }
                },
                new Node()
                {
                    textID = "rat_d3_14",
                    children = new int[]{ 16 }
                },
                new Node()
                {
                    textID = "rat_d3_15",
                    children = new int[]{ 17 },
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "rat_d3_16",
                    children = new int[]{ 18 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "rat_d3_17",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "rat_d3_18",
                    children = new int[]{ 19 }
                },
                new Node()
                {
                    textID = "rat_d3_19",
                    children = new int[]{ 20,21 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "rat_d3_20",
                    children = new int[]{ 22 }
                },
                new Node()
                {
                    textID = "rat_d3_21",
                    children = new int[]{ 22 }
                },
                new Node()
                {
                    textID = "rat_d3_22",
                    children = new int[]{ 23,24 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "rat_d3_23",
                    children = new int[]{ 25 }
                },
                new Node()
                {
                    textID = "rat_d3_24",
                    children = new int[]{ 25 }
                },
                new Node()
                {
                    textID = "rat_d3_25",
                    children = new int[]{ 26,27 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "rat_d3_26",
                    children = new int[]{ 28 }
                },
                new Node()
                {
                    textID = "rat_d3_27",
                    children = new int[]{ 28 }
                },
                new Node()
                {
                    textID = "rat_d3_28",
                    children = new int[]{ 29 },
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "rat_d3_29",
                    children = new int[]{ 30 }
                },
                new Node()
                {
                    textID = "rat_d3_30",
                    children = new int[]{ 31 },
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "rat_d3_31",
                    children = new int[]{ 32 }
                },
                new Node()
                {
                    textID = "rat_d3_32",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood3
                }
            }
        },
        //this->rat_dialogue4
        new Conversation()
        {
             name = Dialogue.Rat_Dialogue_4,
             nodes = new List<Node>()
             {
                new Node()
                {
                    // Reuses the key of Rat_Dialogue_3's final line as a single line that ends at
                    // once.
                    textID = "rat_d3_32",
                    children = new int[]{ END_DIALOGUE },
                    mood = DialogueAnimator.Mood.Mood1
                }
             } 
        },
        //this->pig_dialogue1
        new Conversation()
        {
            name = Dialogue.Pig_Dialogue_1,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // A hub: node 0 offers replies 1 to 4, and each path returns to node 18, which
                    // offers the same four again. Reply 1 runs 5, 9 and 11. Reply 2 runs 6, 10, 12
                    // and 13 to 14, whose reply 15 returns to 18 directly and whose reply 16
                    // returns by way of 17. Replies 3 and 4 return after 7 or 8. No node here
                    // lists END_DIALOGUE, so PickOption never returns false for this conversation,
                    // and only a direct EndDialogue call ends it.
                    textID = "pig_d1_0",
                    children = new int[]{1,2,3,4},
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "pig_d1_1",
                    children = new int[]{5}
                },
                new Node()
                {
                    textID = "pig_d1_2",
                    children = new int[]{6}
                },
                new Node()
                {
                    textID = "pig_d1_3",
                    children = new int[]{7}
                },
                new Node()
                {
                    textID = "pig_d1_4",
                    children = new int[]{8}
                },
                new Node()
                {
                    textID = "pig_d1_5",
                    children = new int[]{9},
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "pig_d1_6",
                    children = new int[]{10},
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "pig_d1_7",
                    children = new int[]{18},
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "pig_d1_8",
                    children = new int[]{18},
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "pig_d1_9",
                    children = new int[]{11}
                },
                new Node()
                {
                    textID = "pig_d1_10",
                    children = new int[]{12}
                },
                new Node()
                {
                    textID = "pig_d1_11",
                    children = new int[]{18},
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "pig_d1_12",
                    children = new int[]{13},
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "pig_d1_13",
                    children = new int[]{14}
                },
                new Node()
                {
                    textID = "pig_d1_14",
                    children = new int[]{15,16},
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "pig_d1_15",
                    children = new int[]{18}
                },
                new Node()
                {
                    textID = "pig_d1_16",
                    children = new int[]{17}
                },
                new Node()
                {
                    textID = "pig_d1_17",
                    children = new int[]{18},
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "pig_d1_18",
                    children = new int[] {1,2,3,4 },
                    mood = DialogueAnimator.Mood.Mood2,
                    LockTalker = true
                }
            }
        },
        //this->pig_dialogue2
        new Conversation()
        {
            name = Dialogue.Pig_Dialogue_2,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Reply 1 reaches node 3, which offers 5 and 6, and reply 2 reaches node 4,
                    // which offers 6 and 7, so reply 6 appears in both menus. All three meet at 8.
                    // Node 11 then offers three replies that meet at 15, whose two replies meet at
                    // 18. Node 19 ends the talk, and having no mood it is shown with Mood1,
                    // carried from 18.
                    textID = "pig_d2_0",
                    children = new int[]{1,2},
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "pig_d2_1",
                    children = new int[]{3}
                },
                new Node()
                {
                    textID = "pig_d2_2",
                    children = new int[]{4}
                },
                new Node()
                {
                    textID = "pig_d2_3",
                    children = new int[]{5,6},
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "pig_d2_4",
                    children = new int[]{6,7},
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "pig_d2_5",
                    children = new int[]{8}
                },
                new Node()
                {
                    textID = "pig_d2_6",
                    children = new int[]{8}
                },
                new Node()
                {
                    textID = "pig_d2_7",
                    children = new int[]{8}
                },
                new Node()
                {
                    textID = "pig_d2_8",
                    children = new int[]{9,10},
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "pig_d2_9",
                    children = new int[]{11}
                },
                new Node()
                {
                    textID = "pig_d2_10",
                    children = new int[]{11}
                },
                new Node()
                {
                    textID = "pig_d2_11",
                    children = new int[]{12,13,14},
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "pig_d2_12",
                    children = new int[]{15}
                },
                new Node()
                {
                    textID = "pig_d2_13",
                    children = new int[]{15}
                },
                new Node()
                {
                    textID = "pig_d2_14",
                    children = new int[]{15}
                },
                new Node()
                {
                    textID = "pig_d2_15",
                    children = new int[]{16,17},
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "pig_d2_16",
                    children = new int[]{18}
                },
                new Node()
                {
                    textID = "pig_d2_17",
                    children = new int[]{18}
                },
                new Node()
                {
                    textID = "pig_d2_18",
                    children = new int[]{19},
                    mood = DialogueAnimator.Mood.Mood1
                },
                new Node()
                {
                    textID = "pig_d2_19",
                    children = new int[]{ END_DIALOGUE }
                }
            }
        },
        //this->pig_dialogue3
        new Conversation()
        {
            name = Dialogue.Pig_Dialogue_3,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Replies 1 or 2 reach 3 or 4, which both offer 5 and 6. These meet at 7, and
                    // the talk then runs without choices from 8 to 11, where it ends.
                    textID = "pig_d3_0",
                    children = new int[]{1,2},
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "pig_d3_1",
                    children = new int[]{3}
                },
                new Node()
                {
                    textID = "pig_d3_2",
                    children = new int[]{4}
                },
                new Node()
                {
                    textID = "pig_d3_3",
                    children = new int[]{5,6},
                    mood = DialogueAnimator.Mood.Mood3
                },
                new Node()
                {
                    textID = "pig_d3_4",
                    children = new int[]{5,6},
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "pig_d3_5",
                    children = new int[]{7}
                },
                new Node()
                {
                    textID = "pig_d3_6",
                    children = new int[]{7}
                },
                new Node()
                {
                    textID = "pig_d3_7",
                    children = new int[]{8},
                    mood = DialogueAnimator.Mood.Mood4
                },
                new Node()
                {
                    textID = "pig_d3_8",
                    children = new int[]{9}
                },
                new Node()
                {
                    textID = "pig_d3_9",
                    children = new int[]{10},
                    mood = DialogueAnimator.Mood.Mood2
                },
                new Node()
                {
                    textID = "pig_d3_10",
                    children = new int[]{11}
                },
                new Node()
                {
                    textID = "pig_d3_11",
                    children = new int[]{END_DIALOGUE},
                    mood = DialogueAnimator.Mood.Mood3
                }
            }
        },
        new Conversation()
        {
            name = Dialogue.Pig_Dialogue_4,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Reuses Pig_Dialogue_2's opening key as a single line that ends at once.
                    textID = "pig_d2_0",
                    children = new int[]{END_DIALOGUE},
                    mood = DialogueAnimator.Mood.Mood1
                }
            }
        },
        new Conversation()
        {
            name = Dialogue.Pig_Dialogue_5,
            nodes = new List<Node>()
            {
                new Node()
                {
                    // Reuses Pig_Dialogue_3's opening key as a single line that ends at once.
                    textID = "pig_d3_0",
                    children = new int[]{END_DIALOGUE},
                    mood = DialogueAnimator.Mood.Mood1
                }
            }
             
        }
        
    };


    //Index of the node we are currently on on the dialogue tree
    private int currentNode = 0;
    //Index of the npc's conversation we are currently having
    private int currentDialogue;
    //The current conversation
    private Conversation currentConversation;


    /// <summary>
    /// Says which side the next line built by GetDialogue belongs to, with true for the player.
    /// GetDialogue flips it after each line, so a run of single-child nodes alternates speakers.
    /// SelectDialogue resets it from playerStarts. PickOption forces it to false after an option,
    /// so the reply to any option is the NPC's.
    /// </summary>
    private bool playerTalking = true;

    /// <summary>
    /// This reads currentConversation, which is null until the first SelectDialogue, so reading it
    /// earlier throws NullReferenceException.
    /// </summary>
    public Dialogue CurrentDialogue 
    { 
        get { return currentConversation.name; } 
    }
   
    
	/// <summary>
	/// Runs once before the first update. It leaves no conversation active and caches the Player
	/// component that ExecuteEvents hands to every event.
	/// </summary>
	void Start () 
    {
		currentNode = 0;
        // END_DIALOGUE here means that no conversation is active yet.
        currentDialogue = END_DIALOGUE;

        // FindWithTag returns an active object with the tag, or null. If none exists, player stays
        // null and ExecuteEvents stores null under the "player" key. Unity throws UnityException
        // if the Player tag is not defined in the project.
        var go = GameObject.FindWithTag("Player");

        if (go != null)
        {
            // GetComponent returns null when the object has no Player component, and events then
            // receive null as well.
            player = go.GetComponent<Player>();
        }
	}


    /// <summary>
    /// The index is looked up in currentConversation, so it must be valid in the conversation
    /// SelectDialogue chose; the same index in another conversation is a different node.
    /// </summary>
    private string GetText(int index)
    {
        return TextManager.Instance.GetText(currentConversation.nodes[index].textID);
    }

    /// <summary>
    /// One entry in GetDialogue's result. PickOption takes back the key beside this object in the
    /// KeyValuePair, not this object.
    /// </summary>
    public class TextFormat
    {
        /// <summary>
        /// The display string TextManager returns for textID.
        /// </summary>
        public string text;
        /// <summary>
        /// White for a SpecialEffect line, grey for an option already picked, and otherwise the
        /// player or NPC colour.
        /// </summary>
        public Color color;
        /// <summary>
        /// True for the player's side. Every option entry has it set.
        /// </summary>
        public bool player;
        /// <summary>
        /// The raw key, which is also what GameAnalyticsManager receives when the node is picked.
        /// </summary>
        public string textID;
        /// <summary>
        /// Already resolved: a node without its own mood gets currentMood, so this is None only
        /// while currentMood is None.
        /// </summary>
        public DialogueAnimator.Mood mood;
    }

    /// <summary>
    /// Gets a list of the current dialogue
    /// </summary>
    /// <returns>If the current node has multiple children it returns a list of dialogue.</returns>
    public List<KeyValuePair<int, TextFormat>> GetDialogue()
    {
        // Every entry's key is a node index to pass back to PickOption: the line's key is
        // currentNode, and each option's key is the child's index. A LockTalker node flips the
        // speaker before its line is built. Arriving from a single-child line, that cancels the
        // flip made after that line, so the previous speaker says this line too. turtle_d2_27
        // after the NPC's node 14 is an example.
        if (currentConversation.nodes[currentNode].LockTalker)
            playerTalking = !playerTalking;


        // The first entry is always the current node's own line. Its colour is white for a
        // SpecialEffect node, otherwise the colour of whoever is speaking. A node with mood
        // None inherits currentMood, so a line without a mood keeps the last mood set by
        // PickOption or SelectDialogue.
        List<KeyValuePair<int, TextFormat>> output = new List<KeyValuePair<int, TextFormat>>()
        {
            new KeyValuePair<int, TextFormat>
                (
                 currentNode, 
                 new TextFormat()
                 {
                     text = GetText(currentNode),
                     color = currentConversation.nodes[currentNode].SpecialEffect ? Color.white : (playerTalking ? playerColor : npc.npcColor),
                     player = playerTalking,
                     textID = currentConversation.nodes[currentNode].textID,
                     mood = currentConversation.nodes[currentNode].mood == DialogueAnimator.Mood.None ? currentMood : currentConversation.nodes[currentNode].mood
                 }
            ),
        };

        // Hands the next line to the other side. Because of this flip, a single-child chain
        // alternates between NPC and player.
        playerTalking = !playerTalking;

        // A node with several children is shown in two calls. The first call
        // (dialogueBeforeOptions true) returns only the line and clears the flag. The second call
        // (flag false) returns the line again plus the reply options, and sets the flag back. With
        // a single child, only the line is returned and no options are offered.
        if (currentConversation.nodes[currentNode].children.Length > 1)
        {
            // SelectDialogue sets this flag true and single-child nodes leave it alone, so the
            // first call at each branching node is the line-only pass. That holds only if the
            // previous branching node had both passes before an option was picked.
            if (dialogueBeforeOptions)
            {
                dialogueBeforeOptions = false;
                // Undoes the toggle made after the line was built, so the same speaker keeps
                // talking on the repeat pass of this branching node that follows.
                playerTalking = !playerTalking;

                var t = output[0];
                t = new KeyValuePair<int, TextFormat>(currentNode, t.Value);
                output[0] = t;
            }
            else
            {
                // Sets the flag back so that the next branching node starts with its line-only
                // pass again.
                dialogueBeforeOptions = true;
                // Options appear in children order. All returns true for an empty conditions
                // array, so a child without conditions is always offered, and each condition gets
                // null as its argument. If every child fails, only the line is returned and the
                // caller receives no options. A child that PickOption already marked seen is grey,
                // as turtle_d2_4 is when node 27 offers the menu again after it was picked.
                output.AddRange(
                    currentConversation.nodes[currentNode].children
                        .Where
                        (
                            i => currentConversation.nodes[i].conditions.All
                            (
                                c => c.IsSatisfied(null)
                            )
                        )
                        .Select
                        (
                            i => new KeyValuePair<int, TextFormat>
                            (
                                i, 
                                new TextFormat() 
                                { 
                                    text = GetText(i), 
                                    color = (currentConversation.nodes[i].seen ? Color.grey : playerColor),
                                    player = true,
                                    textID = currentConversation.nodes[i].textID,
                                    mood = currentConversation.nodes[i].mood == DialogueAnimator.Mood.None ? currentMood : currentConversation.nodes[i].mood
                                }
                            )
                        )
                    );
            }
        }

        // The list always holds the line at index 0, and any options follow it.
        return output;
    }

    
    /// <summary>
    /// Moves the dialogue tree to the specified child of the current node
    /// </summary>
    public bool PickOption(int choice)
    {
        // The repeat pass of a branching node passes the node itself: it only brings up the
        // options, so the node is not left and nothing is picked.
        bool repeatPass = choice == currentNode && currentConversation.nodes[currentNode].children.Length > 1;
        // A node's events normally run when PickOption leaves it. SpecialEffect nodes are skipped
        // here because their events run on arrival, further down. The repeat pass runs no events,
        // since the node is not left.
        if (!currentConversation.nodes[currentNode].SpecialEffect && !repeatPass)
        {
            ExecuteEvents();
        }
        // When the caller passes back the line's key on a single-child node, that node's own key
        // is reported. On an option pick, the option's key is reported.
        if (!repeatPass)
            GameAnalyticsManager.Instance.DialogSelect(currentConversation.nodes[choice].textID);
          
        // Only the first child is checked for the end marker. A terminal node must therefore list
        // END_DIALOGUE first, as all nodes here do with { END_DIALOGUE }. The node's events have
        // already run above, but the mood and seen updates below are skipped.
        if (currentConversation.nodes[choice].children[0] == END_DIALOGUE)
        {
            // Resets the cursor and gives head movement back to the NPC. Returning false tells the
            // caller that the conversation is over.
            EndDialogue();
            return false;
        }
        else
        {
            // The mood of the node being left becomes the carried mood, unless it is None. This
            // is what GetDialogue falls back to for nodes without their own mood.
            var m = currentConversation.nodes[currentNode].mood;
            // The repeat pass at a branching node also goes through here, so the branching node's
            // mood is already carried before any option is picked.
            if(m != DialogueAnimator.Mood.None)
                currentMood = m;

            // Marks the node named by the key. On a continue that is the node being left, and on
            // an option pick it is the option node, which GetDialogue then greys when it is
            // offered again. The flag lives on the node object in conversations, so it survives
            // EndDialogue and later conversations on this component.
            currentConversation.nodes[choice].seen = true;

            // With one child the choice key does not steer: the cursor follows the current node's
            // own child. A key other than currentNode only changes the end check, the report and
            // the seen flag above.
            if (currentConversation.nodes[currentNode].children.Length == 1)
            {
                currentNode = currentConversation.nodes[currentNode].children[0];
            }
            else // picking an option
            {
                //this is to show the first big blob of text after the options are shown
                if (currentNode != choice)
                {
                    // The option node itself is skipped, since its text was already shown in the
                    // option list, and only its first child is followed. Because currentNode never
                    // equals the option node on this path, ExecuteEvents does not run that node's
                    // events here.
                    currentNode = currentConversation.nodes[choice].children[0];
                    // The reply to an option is always the NPC's, whatever playerStarts or the
                    // earlier flips left.
                    playerTalking = false;
                }
                else
                {
                    // On the repeat pass the cursor stays on the branching node, and the next
                    // GetDialogue shows its line together with the options.
                    currentNode = choice;
                }
            }
            // This checks the new currentNode on arrival. Together with the skip on leaving, a
            // SpecialEffect node's events run once per visit, when it is entered. In
            // Beaver_Dialogue_2, continuing from 32 runs 32's events and then 35's, and continuing
            // from 35 runs none.
            if (currentConversation.nodes[currentNode].SpecialEffect && !repeatPass)
            {
                ExecuteEvents();
            }
        }
        // True means a line is waiting at currentNode for the next GetDialogue.
        return true;
    }

    /// <summary>
    /// Resets the current dialogue and node
    /// </summary>
    public void EndDialogue()
    {
        // currentDialogue is set to END_DIALOGUE, the same value Start uses for "no conversation".
        // currentConversation is not cleared, so CurrentDialogue still returns the last
        // conversation's name.
        currentDialogue = END_DIALOGUE;
        // currentNode goes back to 0, but dialogueBeforeOptions, playerTalking and currentMood
        // keep their values until SelectDialogue sets them again.
        currentNode = 0;

        // Only SelectDialogue sets npc, so calling this first throws NullReferenceException. The
        // cast gives null when the NPC has no HeadLookAt component, and head control is then
        // skipped.
        HeadLookAt head = (HeadLookAt)npc.GetComponent(typeof(HeadLookAt));
        if (head != null)
        {
            // Gives back the head movement that SelectDialogue turned off.
            head.enableHeadMovement(true);
        }
    }

    /// <summary>
    /// The NPC being talked to. It is never cleared, so after EndDialogue it still supplies colours
    /// and event data.
    /// </summary>
    NPC npc;

    /// <summary>
    /// Starts the conversation named by npc.currentDialogue from its root. Every per-conversation
    /// field is overwritten here except the seen flags on nodes, so it can be called while another
    /// conversation is active.
    /// </summary>
    public void SelectDialogue(NPC npc)
    {
        this.npc = npc;

        HeadLookAt head = (HeadLookAt)npc.GetComponent(typeof(HeadLookAt));
        if (head != null)
        {
            // Turns off head movement for the talk. EndDialogue turns it back on.
            head.enableHeadMovement(false);
        }

        // Set so that the first GetDialogue at a branching root returns the line alone, even if
        // the last conversation was left in the middle of a menu.
        dialogueBeforeOptions = true;
        currentNode = 0;

        // This matches on the conversation's name, not on its position in the array, so the order
        // of entries does not matter, and of two entries with the same name the first wins. With
        // no match, FindIndex returns -1 and the next line throws IndexOutOfRangeException.
        currentDialogue = System.Array.FindIndex<Conversation>(conversations, e => e.name == npc.currentDialogue);
        currentConversation = conversations[currentDialogue];
        // None of the initializer entries set playerStarts, so each of them starts with the NPC
        // speaking.
        playerTalking = currentConversation.playerStarts;
        // A root node without a mood starts with None as currentMood, so lines that also lack a
        // mood are shown with None until a later node sets one.
        currentMood = currentConversation.nodes[0].mood;

        // Runs the root's events on entry. A SpecialEffect root's events run only here. Any other
        // root's events run here and again when PickOption first leaves it; for a branching root
        // that is the option pick after the repeat pass.
        ExecuteEvents();
    }

    /// <summary>
    /// Says which pass the next GetDialogue at a branching node makes: true for the line-only pass,
    /// false for the line plus options.
    /// </summary>
    private bool dialogueBeforeOptions;
    /// <summary>
    /// The mood given to lines and options whose own mood is None. SelectDialogue seeds it from the
    /// root, and PickOption updates it from each node it leaves.
    /// </summary>
    private DialogueAnimator.Mood currentMood;

    /// <summary>
    /// Returns the colour of the NPC stored by SelectDialogue, so it needs an earlier
    /// SelectDialogue and still gives that NPC's colour after EndDialogue.
    /// </summary>
    public Color GetColor(Dialogue dialogue)
    {
        return npc.npcColor;
    }

    /// <summary>
    /// Runs the events of whatever node currentNode names at the moment of the call, so callers set
    /// the cursor first. PickOption calls it before moving for the node being left, and after
    /// moving for a SpecialEffect node being entered.
    /// </summary>
    private void ExecuteEvents()
    {
        // A new data bag is built on each call, with the keys "player", "gameobject" and "npc".
        Action.ActionData data = new Action.ActionData();
        data.Add("player", player);
        data.Add("gameobject", this.gameObject);
        // npc must be set, so this also needs an earlier SelectDialogue. GetComponent(typeof(NPC))
        // looks up an NPC component on the NPC's own GameObject.
        data.Add("npc", npc.GetComponent(typeof(NPC)));

        // Events run in array order, and null slots are skipped.
        foreach (var gameEvent in currentConversation.nodes[currentNode].events)
        {
            if (gameEvent != null)
            {
                gameEvent.Execute(data);
            }
        }
    }

    /// <summary>
    /// One line of a conversation. children holds indices into the same conversation's nodes list.
    /// A single child means "continue", several mean reply options, and a first child of
    /// END_DIALOGUE ends the conversation. Indices may point backwards to form loops, as
    /// turtle_d2_27 and pig_d1_18 do.
    /// </summary>
    [System.Serializable]
    private class Node
    {
        /// <summary>
        /// The key for TextManager and for GameAnalyticsManager. Several conversations may share a
        /// key, as Beaver_Dialogue_9 does with beaver_d1_0, without sharing the node's seen flag.
        /// </summary>
        public string textID;
        /// <summary>
        /// Checked only when the node is offered as an option. As the root or as a continue line,
        /// the node is shown whatever these say.
        /// </summary>
        public Condition[] conditions;
        /// <summary>
        /// Set by PickOption, and read by GetDialogue to grey an option that was already picked.
        /// </summary>
        public bool seen = false;
        /// <summary>
        /// ExecuteEvents runs these when PickOption leaves the node, or on arrival for a
        /// SpecialEffect node.
        /// </summary>
        public GameEvent[] events;
        /// <summary>
        /// Indices into the same conversation's nodes. When this node is picked as an option, only
        /// its first entry is followed.
        /// </summary>
        public int[] children;
        /// <summary>
        /// None means "keep the carried mood" rather than a mood of its own.
        /// </summary>
        public DialogueAnimator.Mood mood = DialogueAnimator.Mood.None;
        /// <summary>
        /// Makes GetDialogue flip the speaker before building this node's line on every call that
        /// shows it, including both passes at a branching node.
        /// </summary>
        public bool LockTalker = false;
        /// <summary>
        /// Shows the line in white and moves the node's events from leaving to arriving. For a
        /// SpecialEffect root, the call in SelectDialogue is the only one that runs its events.
        /// </summary>
        public bool SpecialEffect = false;
    }
}
