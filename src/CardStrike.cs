/*
 * A card that deals its damage times its multiplier when played. Rolls on their labels can replace
 * either number, and the multiplier label is optional.
 */
using TMPro;
using UnityEngine;

public class CardStrike : Card
{
    [SerializeField] private int damage;

    public int Damage
    {
        get { return damage; }
        set { damage = value; damageText.text=damage.ToString(); }
    }

    public int DamageMulti
    {
        get { return damageMulti; }
        set { damageMulti= value; damageMultiText.text=damageMulti.ToString(); }
    }

    [SerializeField] private int damageMulti = 1;
    [SerializeField] protected TextMeshPro damageText;
    [SerializeField] protected TextMeshPro damageMultiText;
    protected RollableNumber damageRollableNumber;
    protected RollableNumber damageMultiRollableNumber;

    protected override void Awake()
    {
        base.Awake();
        damageRollableNumber = damageText.GetComponent<RollableNumber>();
        // Without a multiplier label, damageMulti keeps its serialized value (default 1) and no
        // roll can change it.
        if (damageMultiText != null)
        {
            damageMultiRollableNumber = damageMultiText.GetComponent<RollableNumber>();
        }
    }

    protected override void Start()
    {
        base.Start();
        damageRollableNumber.RollNumber += () =>
        {
            Damage = GameManager.Instance.GetRolledNumber();
        };
        if (damageMultiText != null)
        {
            damageMultiRollableNumber.RollNumber += () =>
            {
                DamageMulti = GameManager.Instance.GetRolledNumber();
            };
        }
    }

    public override void CardAction()
    {
        base.CardAction();
        // Damage 3 with multiplier 2 applies 6.
        GameManager.Instance.ApplyDamage(Damage*damageMulti);
        // If the state is no longer DragCard after the damage is applied, it is left as it is
        // rather than forced back to StandBy.
        if (GameManager.Instance.GetGameState()!= GameManager.EGameState.DragCard) { return; }
        GameManager.Instance.ChangeGameState(GameManager.EGameState.StandBy);
    }
}
