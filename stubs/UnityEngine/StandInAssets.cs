// Stand-in host (the player's side), assets part: animations advance after Update, GUI state around OnGUI,
// sounds played, and what the host types into GUI text fields.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>Names of the audio clips started (AudioSource.Play / PlayOneShot), in order, since the last Reset.</summary>
		public static readonly List<string> PlayedSounds = new List<string>();

		/// <summary>Texts drawn with GUI.Box during the last OnGUI pass.</summary>
		public static IList<string> GUILabels { get { return lastLabels.AsReadOnly(); } }
		static readonly List<string> lastLabels = new List<string>();

		/// <summary>The text every GUI.TextField returns during the next OnGUI pass (then cleared); null: none.</summary>
		public static string TypedGUIText { get { return GUI.typedText; } set { GUI.typedText = value; } }

		static partial void ResetAssets()
		{
			PlayedSounds.Clear();
			lastLabels.Clear();
			GUI.Reset();
			Screen.Reset();
			Random.Reseed(12345);
		}

		static partial void AfterUpdate()
		{
			Animation.AdvanceAll(Time.deltaTime);
		}

		static partial void BeginGUI()
		{
			GUI.drawnLabels.Clear();
		}

		static partial void EndGUI()
		{
			lastLabels.Clear();
			lastLabels.AddRange(GUI.drawnLabels);
			GUI.typedText = null;
		}
	}
}
