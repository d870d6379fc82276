using UnityEngine;


/// <summary>
/// General purpose manager for the Example scene
/// </summary>
public class ExampleManager : MonoBehaviour
{
    static ExampleManager _sharedManager;

	/// <summary>
	/// Shared instance is obtained through MonoBehaviourUtility.GetManager using the cached field.
	/// </summary>
	public static ExampleManager sharedManager { get { return MonoBehaviourUtility.GetManager<ExampleManager>( ref _sharedManager ); } }
}
