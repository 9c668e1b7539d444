/*
 * Asks the player for a birth year and gender through an immediate-mode form, reports them to
 * GameAnalyticsManager and then destroys its own object. When isActive is off, it skips the form
 * and at once reports a fixed year with unknown gender. OnGUI redraws the form on every GUI event.
 * The year list built in Start backs both the year buttons and the value that is parsed when a
 * year is picked.
 */
using System;
using UnityEngine;
using System.Collections.Generic; //Included in order to use Lists
using GameAnalyticsSDK;

public class GameAnalyticsGUI : MonoBehaviour {
	public bool isActive = true;
	
	private Vector2 yearScrollPosition;
	private Vector2 genderScrollPosition;
	private GA_User.Gender sex;
	private int birthYear;
	private bool male;
	private bool female = true;
	
	private GUIContent[] comboBoxList;
	private int selected;
	private GUIStyle listStyle = new GUIStyle();
	
	void Start()
	{
		if (isActive) {
			// Entry i holds the starting year minus i, so entry 0 is the latest year and entry 99
			// is 99 years earlier; these strings are parsed back into ints when a year is picked.
			comboBoxList = new GUIContent[100];
			int year = 2013;
			
			for (int i = 0; i < comboBoxList.Length; i++) {
				comboBoxList [i] = new GUIContent (year.ToString ());
				year = year - 1;
			}
			
			listStyle.normal.textColor = Color.white;
			listStyle.onHover.background =
				listStyle.hover.background = new Texture2D (2, 2);
			listStyle.padding.left =
				listStyle.padding.right =
					listStyle.padding.top =
						listStyle.padding.bottom = 4;
		} else {
			GameAnalyticsManager.Instance.SetupUser(1990, GA_User.Gender.Unknown, true);
			Destroy (this.gameObject);
		} 
		
	}

	void OnGUI()
	{
	  // The year comes from selected, which stays 0, the latest year, until a year button is
	  // clicked.
	  if(GUI.Button(new Rect(200f, 100f, 90f, 30f), "Assign User")) {
	      if(female) {
          	sex = GA_User.Gender.Female;
          }
          else if (male) {
          	sex = GA_User.Gender.Male;
          }
          Debug.Log(comboBoxList[selected].ToString());
          birthYear = Int32.Parse(comboBoxList[selected].text);	
          GameAnalyticsManager.Instance.SetupUser(birthYear, sex, false);
		  Destroy (this.gameObject);    
	  }
	  
	  GUI.contentColor = Color.black;
	  GUI.Label(new Rect(200f, 140f, 100f, 20f), "Birth year: " + birthYear);
	  GUI.BeginGroup(new Rect(200,160f,500,500));
	   genderScrollPosition = GUILayout.BeginScrollView(genderScrollPosition, 
	      	GUILayout.Width(100f),GUILayout.Height(100f));
	  
	  // Toggle returns the box's state after this event, so clicking either box sets it and clears
	  // the other, keeping the two choices exclusive.
	  if(GUILayout.Toggle (male, "Male")) 
	  {
         male = true;
      	 female = false;
      }
	  if (GUILayout.Toggle (female, "Female")) 
	  {
         male = false;
         female = true;
      } 
	      // End the scrollview we began above.
	      GUI.contentColor = Color.white;
	      GUILayout.EndScrollView();

	      // Need to do something special to make all of the drop-down list blocks clickable
	     yearScrollPosition = GUILayout.BeginScrollView(yearScrollPosition, 
	      	GUILayout.Width(100f),GUILayout.Height(100f));
	      
	      for (int i = 0; i < comboBoxList.Length; i++){
	         if (GUILayout.Button (comboBoxList[i])) {
	              selected = i;
	              birthYear = Int32.Parse(comboBoxList[selected].text);	
	         } 
	      } 

	      // End the scrollview we began above.
	      GUILayout.EndScrollView();
	      
	  GUI.EndGroup(); 
	}

}
