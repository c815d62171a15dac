/*
 * Base for casino mini-games: Open resets the game through the subclass's DefaultState before
 * showing the table, while Close only hides it.
 */
using UnityEngine;

public abstract class AbstractCasino : MonoBehaviour
{
    protected bool isGameStarted;
    [SerializeField] protected GameObject table;
    public bool IsGameStarted => isGameStarted;
    protected abstract void DefaultState();

    public void Open()
    {
        DefaultState();
        table.SetActive(true);
    }

    public void Close()
    {
        table.SetActive(false);
    }
}
