/*
 * A dialogue asset created from the editor menu. It holds a villager type, lines of text and
 * optional responses.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Dialogue/DialogueObject")]
public class DialogueObject : ScriptableObject
{
    [SerializeField] private VillagerType villagerType;
    
    [SerializeField][TextArea] private string[] dialogue;
    
    [SerializeField] private Response[] responses;
    
    public VillagerType VillagerType => villagerType;
    public string[] Dialogue => dialogue;
    /// <summary>
    /// False when responses is null or has no entries.
    /// </summary>
    public bool HasResponses => Responses != null && Responses.Length > 0;
    public Response[] Responses => responses;
}
