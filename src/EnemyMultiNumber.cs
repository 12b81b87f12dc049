/*
 * An enemy with two extra hit-point pools and two extra damage numbers, each with its own rollable
 * label. Pool B absorbs damage first, then pool A, and only the remainder reaches the base
 * HitPoint. Its attack is the sum of all three damage values, and every third turn it switches to
 * the alternate values.
 */
using TMPro;
using UnityEngine;

public class EnemyMultiNumber : Enemy
{
    [SerializeField] int hitPointA;
    [SerializeField] int hitPointB;

    [SerializeField] int damageA;
    [SerializeField] int damageB;

    [SerializeField] TextMeshPro hitPointAText;
    [SerializeField] TextMeshPro hitPointBText;

    [SerializeField] TextMeshPro damageAText;
    [SerializeField] TextMeshPro damageBText;

    RollableNumber hitPointANumber;
    RollableNumber hitPointBNumber;

    RollableNumber damageANumber;
    RollableNumber damageBNumber;



    [SerializeField] int alterdamage;
    [SerializeField] int alterdamageA;
    [SerializeField] int alterdamageB;

    public int HitPointA
    {
        get { return hitPointA; }
        set
        {
            hitPointA = value;
            hitPointAText.SetText(hitPointA.ToString(), true);
        }
    }

    public int HitPointB
    {
        get { return hitPointB; }
        set
        {
            hitPointB = value;
            hitPointBText.SetText(hitPointB.ToString(), true);
        }
    }

    public int DamageA
    {
        get { return damageA; }
        set
        {
            damageA = value;
            damageAText.SetText(damageA.ToString(), true);
        }
    }

    public int DamageB
    {
        get { return damageB; }
        set
        {
            damageB = value;
            damageBText.SetText(damageB.ToString(), true);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        hitPointANumber = hitPointAText.GetComponent<RollableNumber>();
        hitPointBNumber = hitPointBText.GetComponent<RollableNumber>();
        damageANumber = damageAText.GetComponent<RollableNumber>();
        damageBNumber = damageBText.GetComponent<RollableNumber>();
        // Both calls run after the base Awake and push the serialized values through the setters
        // so every label shows them.
        SetHitPoint();
        SetAttackPoint();
    }

    protected override void Start()
    {
        base.Start();
        hitPointANumber.RollNumber += () =>
        {
            HitPointA = GameManager.Instance.GetRolledNumber();
        };

        hitPointBNumber.RollNumber += () =>
        {
            HitPointB= GameManager.Instance.GetRolledNumber();
        };

        damageANumber.RollNumber += () =>
        {
            DamageA = GameManager.Instance.GetRolledNumber();
        };

        damageBNumber.RollNumber += () =>
        {
            DamageB= GameManager.Instance.GetRolledNumber();
        };

    }

    public override int GetDamage()
    {
        return AttackDamage + DamageA + DamageB ;

    }

    public override void SetAttackPoint()
    {
        if (GameManager.Instance.turnIndex % 3 == 0)
        {
            // A damage slot at zero stays zero, so an unused slot never gains damage. On turn 6,
            // for example, the nonzero slots take their alternate values.
            if (AttackDamage != 0) { AttackDamage = alterdamage; }
            if (DamageA != 0) { DamageA = alterdamageA; }
            if (DamageB != 0) { DamageB = alterdamageB; }
        }
        else
        {
            if (AttackDamage != 0) { AttackDamage = defaultAttackDamage; }
            // On every other turn all nonzero slots, A and B included, use defaultAttackDamage.
            if (DamageA != 0) { DamageA = defaultAttackDamage; }
            if (DamageB != 0) { DamageB = defaultAttackDamage; }
        }
    }

    private void SetHitPoint()
    {
        // The self-assignments exist only to run each setter and refresh its label.
        HitPoint = HitPoint;
        HitPointA= HitPointA;
        HitPointB= HitPointB;
    }

    public void EnemyMultiHPTakeDamage(int damage)
    {
        // With B 4 and A 5, damage 7 leaves B at 0 and A at 2, and damage 12 empties both and
        // takes 3 off HitPoint. Because the test is strict, a hit exactly equal to B's points also
        // empties B.
        if (HitPointB > damage)
        {
            HitPointB -= damage;
        }
        else
        {
            damage -= HitPointB; 
            HitPointB = 0;

            if (HitPointA > damage)
            {
                HitPointA -= damage;
            }
            else
            {
                damage -= HitPointA;
                HitPointA = 0;
                HitPoint -= damage;
            }


                
             
        }
    }
}
