/*
 * Declares an empty Unity component; attaching it adds no behaviour.
 */
using UnityEngine;

public class GoToSurveyLink : MonoBehaviour {
	
}
