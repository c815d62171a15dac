/*
 * Lets an interaction open the linked casino's table and deselection close it.
 */
using UnityEngine;

public class CasinoType : MonoBehaviour
{
    public AbstractCasino casino;

    public void Interact()
    {
        casino.Open();
    }

    public void DeSelect()
    {
        casino.Close();
    }
}
