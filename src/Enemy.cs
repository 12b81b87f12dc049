/*
 * An enemy whose hit points and attack damage appear on labels, and dice rolls on those labels can
 * overwrite them. Setting HitPoint below 1 tells GameManager the enemy is defeated. SetAttackPoint
 * alternates damage by turn: even turns use alterdamageE and odd turns the default.
 */
using TMPro;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] protected int hitPoint;
    [SerializeField] protected TextMeshPro hitPointText;
    public AudioClip attackSFX;
    public AudioClip InjureSFX;
    protected RollableNumber hitpointRollableNumber;


    [SerializeField] int alterdamageE;
    [SerializeField] protected int defaultAttackDamage;
    [SerializeField] protected int attackDamage;
    [SerializeField] protected TextMeshPro attackDamageText;
    protected RollableNumber attackDamageRollableNumber;

    public int HitPoint { 
        get { return hitPoint; } 
        set 
        { hitPoint = value;
            // The check runs on every assignment, so each write of a value under 1 reports a
            // defeat again.
            if (hitPoint < 1) { GameManager.Instance.EnemyDefeated(); }
           hitPointText.SetText(hitPoint.ToString(),true); } 
    }

    public int AttackDamage { 
        get { return attackDamage; }
        set
        {
            attackDamage = value;
            attackDamageText.SetText(attackDamage.ToString(), true);
    }
    }
    protected virtual void Awake()
    {
        // Reassigning the serialized value runs the setter once, so the label shows the starting
        // hit points.
        HitPoint = hitPoint;
        hitpointRollableNumber = hitPointText.GetComponent<RollableNumber>();
        attackDamageRollableNumber=attackDamageText.GetComponent<RollableNumber>();
    }

    protected virtual void Start()
    {
        hitpointRollableNumber.RollNumber += () =>
        {
            HitPoint = GameManager.Instance.GetRolledNumber();
        };


        attackDamageRollableNumber.RollNumber += () =>
        {
            AttackDamage = GameManager.Instance.GetRolledNumber();
        };
    }

    public virtual int GetDamage()
    {
        return AttackDamage;

    }

    public virtual void SetAttackPoint()
    {
        if (GameManager.Instance.turnIndex %2 == 0)
        {
            AttackDamage = alterdamageE;
        }
        else
        {
            AttackDamage = defaultAttackDamage;
        }
    }
}
