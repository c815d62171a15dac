using UnityEngine;

///<summary> Scriptable object for item creation </summary> 
[CreateAssetMenu(fileName = "New Default Item", menuName = "Village/Items/Default")]
public class DefaultItem : ItemAbstractObject
{

}
