/*
 * One clickable column of the symbol puzzle. A left click hands the column to the controller,
 * which rotates it and its neighbours and then checks for a solution. Rotate only steps the face
 * index back and fires the Swap trigger. The sprite shown changes only when OnSpinEnd or
 * UpdateSprite runs.
 */
using System.Collections.Generic;
using Interactable;
using UnityEngine;

public class ColumnPuzzle : InteractableBase
{
    [SerializeField] private CultistPuzzleController controller;
    [SerializeField] private Animator animator;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private List<Enum.ColumnSymbol> faces = new List<Enum.ColumnSymbol>();
    /// <summary>
    /// Must equal this column's position in the controller's columns list, because the controller
    /// looks columns up by this index.
    /// </summary>
    [SerializeField] private int columnIndex;
    [SerializeField] private int currentRotationIndex;
    private static readonly int Swap = Animator.StringToHash("Swap");
    private static readonly int Index = Animator.StringToHash("Index");

    private bool isLock;


    public Enum.ColumnSymbol CurrentFace => faces[currentRotationIndex];
    public int ColumnIndex => columnIndex;

    public override void Interact()
    {
        controller.RotateColumn(this);
    }

    public override bool IsInteractionAllowed()
    {
        return !isLock;
    }
    
    public void Rotate()
    {
        animator.SetTrigger(Swap);
        // Steps back with wraparound: with 4 faces, index 0 becomes -1 and then 3.
        currentRotationIndex--;
        if (currentRotationIndex < 0)
            currentRotationIndex = faces.Count - 1;
    }

    public void Lock()
    {
        isLock = true;
    }

    public void OnSpinEnd()
    {
        UpdateSprite();
    }

    public void UpdateSprite()
    {
        animator.SetInteger(Index, (int)CurrentFace);
        spriteRenderer.sprite = controller.GetSpriteByFace(CurrentFace);
    }

    #region UnityCallbacks

    private void OnMouseDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Interact();
        }
    }

    #endregion
}
