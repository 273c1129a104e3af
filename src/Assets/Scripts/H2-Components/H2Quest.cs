/*
 * Keeps an integer stage for a named quest and runs callbacks when the stage changes. Quests are
 * scene GameObjects found by name through FindObjectsOfType, so Create returns an existing quest
 * with the same name instead of making a second one. Set fires the one-shot temporary action
 * first, then the persistent action, then the action registered for the new stage; setting the
 * current stage again fires nothing. A tagged DefaultQuest object is created on demand by
 * SetDefault and GetDefault.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("H2/Quest")]
public class H2Quest : MonoBehaviour {
	public delegate void QuestChangeAction();
	public int questStage =0;
	
	/// <summary>
	/// Runs on the next stage change only, then is cleared.
	/// </summary>
	private QuestChangeAction tempQuestChangeAction = null;
	private QuestChangeAction persistQuestChangeAction = null;
	private Dictionary<int, QuestChangeAction> questStageActionPairs = null;

	public string QuestName;

	public H2Quest() {}
	
	public void SetQuestChangeTempAction(QuestChangeAction action){
		tempQuestChangeAction = action;
	}
	
	public void SetQuestChangePersistAction(QuestChangeAction action){
		persistQuestChangeAction = action;
	}

	/// <summary>
	/// A null action is ignored; registering a stage again replaces its earlier action, so each
	/// stage holds at most one.
	/// </summary>
	public void AddQuestStageActionPair(int stage, QuestChangeAction action){
		if(action == null){
			return;
		}

		if(questStageActionPairs == null){
			questStageActionPairs = new Dictionary<int, QuestChangeAction>();
		}

		if(questStageActionPairs.ContainsKey(stage)){
			questStageActionPairs[stage] = action;
		} else {
			questStageActionPairs.Add(stage, action);
		}
	}

	public void Set(int s){
		if(s == questStage){
			return;
		}

		// The stage is stored before the callbacks run, so they read the new value through Get.
		questStage = s;
		if(tempQuestChangeAction != null) {
			tempQuestChangeAction();
			tempQuestChangeAction = null;
		}
		
		if(persistQuestChangeAction != null){
			persistQuestChangeAction();
		}

		if(questStageActionPairs != null){
			foreach(KeyValuePair<int, QuestChangeAction> pair in questStageActionPairs){
				if(s == pair.Key){
					if(pair.Value != null){
						pair.Value();
					}
				}
			}
		}
	}
	
	public int Get(){
		return questStage;
	}
	
	public void set(int s){
		Set (s);
	}
	
	public int get(){
		return Get ();
	}
	
	/// <summary>
	/// Name lookup scans every H2Quest in the scene; the new GameObject gets a "Quest: " prefix in
	/// its name, but QuestName holds the bare name.
	/// </summary>
	public static H2Quest Create(string qname){
		if(QuestWithNameExists(qname)){
			return FindQuest(qname);
		} else{
			GameObject quest = new GameObject("Quest: " + qname);
			H2Quest q = quest.AddComponent<H2Quest>();
			q.QuestName = qname;
			return q;
		}
	}

	public static H2Quest Create(){
		Guid qname = Guid.NewGuid();
		return Create(qname.ToString());
	}
	
	public static H2Quest FindQuest(string qname){
		H2Quest[] quests = FindObjectsOfType(typeof(H2Quest)) as H2Quest[];
		for (int i = 0; i < quests.Length; i++) {
			if(quests[i].QuestName == qname) {
				return quests[i];
			}
		}
		return null;
	}
	
	public static void Set(string qname, int s){
		H2Quest quest = FindQuest(qname);
		if(quest != null){
			quest.set(s);
		}
	}
	
	public static int Get(string qname){
		H2Quest quest = FindQuest(qname);
		if(quest == null){
			// int.MinValue marks a quest that was not found.
			return int.MinValue;
		} else {			
			return quest.get();
		}
	}
	
	public static void SetDefault(int stage){
		GameObject quest = GameObject.FindGameObjectWithTag("DefaultQuest");
		if(quest == null){
			H2Quest q = H2Quest.Create("DefaultQuest");
			q.gameObject.tag = "DefaultQuest";
			q.set(stage);
		} else {
			H2Quest q = quest.GetComponent<H2Quest>();
			q.set(stage);
		}
	}
	
	public static H2Quest GetDefault(){
		GameObject quest = GameObject.FindGameObjectWithTag("DefaultQuest");
		if(quest == null){
			H2Quest q = H2Quest.Create("DefaultQuest");
			q.gameObject.tag = "DefaultQuest";
			return q;
		} else {
			H2Quest q = quest.GetComponent<H2Quest>();
			return q;
		}
	}
	
	private static bool QuestWithNameExists(string qname){
		H2Quest[] quests = FindObjectsOfType(typeof(H2Quest)) as H2Quest[];
		if(quests.Length == 0){
			return false;
		}

		for (int i = 0; i < quests.Length; i++) {
			if(quests[i].QuestName == qname) {
				return true;
			}
		}
		return false;
	}
}
