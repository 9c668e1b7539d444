/*
 * Sets the text ID on the TranslatableText of every direct child named exactly Text.
 */
using UnityEngine;

public class NodeContainer : MonoBehaviour
{
    public void SetTextId(string textID)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name == "Text")
			{
				transform.GetChild(i).GetComponent<TranslatableText>().textID = textID;
			}
		}
	}

}
