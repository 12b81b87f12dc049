/*
 * A card that heals by its heal value when played, then returns the game to StandBy.
 */
using TMPro;
using UnityEngine;

public class CardHeal : Card
{
    [SerializeField] private int heal;
    public int Heal
    {
        get { return heal; }
        set { heal = value; healText.text = heal.ToString(); }
    }

    [SerializeField] protected TextMeshPro healText;
    protected RollableNumber healRollableNumber;
    protected override void Awake()
    {
        base.Awake();
        healRollableNumber = healText.GetComponent<RollableNumber>();
    }
    protected override void Start()
    {
        base.Start();
        // A roll on the heal label replaces the heal amount, and the setter refreshes the label
        // text.
        healRollableNumber.RollNumber += () =>
        {
            Heal = GameManager.Instance.GetRolledNumber();
        };

    }


    public override void CardAction()
    {
        base.CardAction();
        GameManager.Instance.Heal(heal);
        GameManager.Instance.ChangeGameState(GameManager.EGameState.StandBy);
    }

}
