/*
 * Playing it sets the dice face count (six by default) and enters the RollNumber state.
 */
using UnityEngine;

public class CardD6 : Card
{
    [SerializeField] private int diceFaceCount=6;
   

    public override void CardAction()
    {
        base.CardAction();
        GameManager.Instance.SetDiceFace(diceFaceCount);
        GameManager.Instance.ChangeGameState(GameManager.EGameState.RollNumber);
    }

}
