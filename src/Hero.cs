/*
 * Holds the hero's hit points and their cap, showing both as text. It ends the game when hit
 * points fall to zero or below. Each number can be clicked during a roll to replace it with a die
 * result.
 */
using TMPro;
using UnityEngine;

public class Hero : MonoBehaviour
{
    public static Hero Instance;

    [SerializeField] private int maxHitPoint;
    [SerializeField] private TextMeshPro maxhitPointText;
    private RollableNumber maxhitPointRollableNumber;

    /// <summary>
    /// Lowering the cap below current HP passes through the HitPoint setter, which also runs the
    /// loss check.
    /// </summary>
    public int MaxHitPoint
    {
        get => maxHitPoint;
        set
        {
            maxHitPoint = value;
            if (HitPoint > maxHitPoint)
            {
                HitPoint = maxHitPoint;
            }

            maxhitPointText.text = maxHitPoint.ToString();
        }
    }

    private int hitPoint;
    [SerializeField] private TextMeshPro hitPointText;
    private RollableNumber hitPointRollableNumber;

    /// <summary>
    /// The loss check sees the unclamped value, and a value over the cap re-enters this setter.
    /// With cap 10, setting 14 stores 14, checks 14, then stores 10 and shows "10".
    /// </summary>
    public int HitPoint
    {
        get => hitPoint;
        set
        {
            hitPoint = value;
            CheckLost(value);
            if (HitPoint > maxHitPoint)
            {
                HitPoint = maxHitPoint;
            }

            hitPointText.text = hitPoint.ToString();
        }
    }

    private void Awake()
    {
        Instance = this;
        // Assigns the field directly, so no loss check or text update happens at startup.
        hitPoint = maxHitPoint;
        hitPointRollableNumber = hitPointText.GetComponent<RollableNumber>();
        maxhitPointRollableNumber = maxhitPointText.GetComponent<RollableNumber>();

    }

    private void Start()
    {
        // Rolled values replace the numbers outright rather than adding to them.
        hitPointRollableNumber.RollNumber += () =>
        {
            HitPoint = GameManager.Instance.GetRolledNumber();
        };
        maxhitPointRollableNumber.RollNumber += () =>
        {
            MaxHitPoint = GameManager.Instance.GetRolledNumber();
        };
    }

    private void CheckLost(int hp)
    {
        if (hp <= 0)
        {
            GameManager.Instance._button.lost.SetActive(true);
            GameManager.Instance.ChangeGameState(GameManager.EGameState.GameEnd);
        }
    }
}
