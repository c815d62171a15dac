/*
 * Runs a three-column symbol puzzle in which turning one column also turns its neighbours. When
 * every target symbol matches the face of the column at the same index, all columns lock and the
 * gate opens. Start must fill the symbol-to-sprite map before the columns ask for sprites in
 * UpdateSprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CultistPuzzleController : MonoBehaviour
{
    [SerializeField] private List<ColumnPuzzle> columns = new List<ColumnPuzzle>();
    [SerializeField] private List<Enum.ColumnSymbol> targetSymbols = new List<Enum.ColumnSymbol>();
    [SerializeField] private List<FaceSprite> faceSprites = new List<FaceSprite>();
    
    private Dictionary<Enum.ColumnSymbol, Sprite> dictionaryFaces = new Dictionary<Enum.ColumnSymbol, Sprite>();
    
    [Header("Gate")]
    [SerializeField] private Animator gateAnimator;
    [SerializeField] private Collider2D gateCollider;
    
    private static readonly int Open = Animator.StringToHash("Open");
    

    #region UnityCallbacks

    private void Start()
    {
        foreach (var faceSprite in faceSprites)
        {
            // Dictionary.Add throws if two entries share a symbol.
            dictionaryFaces.Add(faceSprite.Symbol, faceSprite.Face);
        }
        
        foreach (var column in columns)
        {
            column.UpdateSprite();
        }
    }

    #endregion
    
    public void RotateColumn(ColumnPuzzle column)
    {
        RotateSingleColumn(column.ColumnIndex);
        // Neighbours turn after the clicked column. Clicking column 1 turns columns 1, 0 and 2
        // once each; clicking column 0 turns columns 0 and 1.
        ApplyColumnConnections(column.ColumnIndex);

        CheckCondition();
    }

    public Sprite GetSpriteByFace(Enum.ColumnSymbol columnSymbol)
    {
        // Throws KeyNotFoundException for a symbol that has no FaceSprite entry.
        return dictionaryFaces[columnSymbol];
    }

    private void RotateSingleColumn(int columnIndex)
    {
        columns[columnIndex].Rotate();
    }

    private void ApplyColumnConnections(int columnIndex)
    {
        switch (columnIndex)
        {
            case 0:
                RotateSingleColumn(1);
                break;
            case 1:
                RotateSingleColumn(0);
                RotateSingleColumn(2);
                break;
            case 2:
                RotateSingleColumn(1);
                break;
        }
    }

    private void CheckCondition()
    {
        // Returns on the first mismatch. Only the first targetSymbols.Count columns are compared.
        for (int i = 0; i < targetSymbols.Count; i++)
        {
            if (targetSymbols[i] != columns[i].CurrentFace)
                return;
        }
        
        foreach (var column in columns)
            column.Lock();
        
        StartCoroutine(OpenGate());

        gateAnimator.SetTrigger(Open);
    }

    /// <summary>
    /// Disables the gate collider 1.3 seconds after CheckCondition sets the Open trigger.
    /// </summary>
    private IEnumerator OpenGate()
    {
        yield return new WaitForSeconds(1.3f);
        gateCollider.enabled = false;
    }
}
