namespace Interactable
{
    /// <summary>
    /// Something the player can focus and use: begin, use and end the interaction, and whether it is allowed now.
    /// </summary>
    public interface IInteractable
    {
        void BeginInteract();
        void Interact();
        void EndInteract();
        bool IsInteractionAllowed();
    }
}
