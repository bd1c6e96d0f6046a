/*
 * Component with an empty constructor and a static ReportError that ignores its message.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GA : MonoBehaviour {
    public GA()
	{
	}
	public static void ReportError(string msg)
	{
	}
}
