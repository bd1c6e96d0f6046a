/*
 * MonoBehaviour whose methods are empty or only call into empty methods, so none of them changes
 * any state.
 */
using UnityEngine;
using Facebook.Unity;

using System.Threading.Tasks;

public class FBRef : MonoBehaviour
{
	
	public FBRef(){}
	public void Setup()
	{
		
	}
    void BeginFireBase()
    {
        RemoteConfigTester();
    }
    void RemoteConfigTester()
    {
        
    }
    void FetchDone(Task fetchTask)
    {
        UpdateValues();
    }
    void UpdateValues()
    {
    }
}
