/*
 * Runs a turn-based battle as a state machine against a list of enemies fought in order, with
 * exactly one enemy active at a time. ChangeGameState does each state's side effects and then
 * records the new state. NewBattle, StartTurn and EndTurn chain into the next state and return
 * early, so the stored state settles on StandBy. Entering RollNumber and leaving it for StandBy
 * raise events that clickable numbers listen to. Action points are drawn as a stack of spawned
 * objects that is rebuilt on every change. Every frame the background turns red when the enemy's
 * damage would kill the hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Hashed once so the triggers in ApplyDamage and TakeDamage skip string lookups.
    /// </summary>
    private static readonly int IsInjured = Animator.StringToHash("IsInjured");
    private static readonly int IsAttack = Animator.StringToHash("IsAttack");

    public enum EGameState
    {
        StartGame,
        NewBattle,
        StartTurn,
        StandBy,
        DragCard,
        RollNumber,
        EndTurn,
        BattleOver,
        Animation,
        GameEnd,
    }

    public Card dragingCard;
    
    [SerializeField] private SpriteRenderer bg;
    private Color bgDefaultColor;
    [SerializeField] private List<Enemy> _enemies;
    [SerializeField] private RollResultVisual _rollResultVisual;
    public Button _button;

    /// <summary>
    /// Starts at 6 in Awake and sets both the roll range and which dice sound plays.
    /// </summary>
    private int DiceFace;
    private EGameState GameState;

    public static GameManager Instance;
    public int turnIndex = 0;
    /// <summary>
    /// Index into _enemies; NewBattle increments it before showing the next enemy.
    /// </summary>
    [SerializeField] private int enemyIndex = 0;
    private Enemy currentEnemy;
    private Card currentCard;

    [SerializeField] private int maxActionPoint;
    [SerializeField] private int actionPoint;

    /// <summary>
    /// Clamps to 0..9999 and redraws the markers, so setting -2 stores 0 and shows none.
    /// </summary>
    public int Actionpoint
    {
        get => actionPoint;
        set
        {
            actionPoint = Mathf.Clamp(value, 0, 9999);
            RefreshActionPointVisual();
        }
    }

    [SerializeField] private AudioClip rollD6;
    [SerializeField] private AudioClip rollD20;

    [SerializeField] private GameObject actionPointGameObject;
    private List<GameObject> actionPointGameObjects = new List<GameObject>();

    /// <summary>
    /// Sets Instance and the starting enemy here so other components can use them from their own
    /// Start.
    /// </summary>
    private void Awake()
    {
        DiceFace = 6;
        Instance = this;
        GameState = EGameState.StartGame;
        SetEnemy(enemyIndex);

    }

    private void Start()
    {
        RefreshActionPointVisual();
        ChangeGameState(EGameState.StartGame);
        // Read after the state change; DangerWarning first runs in Update and lerps back toward
        // this colour.
        bgDefaultColor = bg.color;
    }

    private void Update()
    {
        DangerWarning();
    }

    /// <summary>
    /// Lerps 3% toward the target each frame, so the tint fades in gradually and depends on frame
    /// rate.
    /// </summary>
    private void DangerWarning()
    {
        if (currentEnemy.GetDamage() >= Hero.Instance.HitPoint)
        {
            bg.color = Color.Lerp(bg.color,new Color(1,0.75f,0.75f,1),0.03f);
        }
        else
        {
            bg.color = Color.Lerp(bg.color, bgDefaultColor, 0.03f);
        }
    }

    private void MYDebug()
    {
        Debug.Log(GameState);
        if (Input.GetKeyDown(KeyCode.K))
        {
            ApplyDamage(50);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            if (GameState == EGameState.StandBy)
                ChangeGameState(EGameState.RollNumber);
            else if (GameState == EGameState.RollNumber)
            {
                ChangeGameState(EGameState.StandBy);
            }
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            Actionpoint++;
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            Actionpoint--;
        }
            
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ChangeGameState(EGameState.EndTurn);
        }
    }

    /// <summary>
    /// Side effects run before GameState is assigned, so inside a case GetGameState still returns
    /// the previous state.
    /// </summary>
    public void ChangeGameState(EGameState gameState)
    {
        switch (gameState)
        {
            case EGameState.StartGame:
                CradManager.Instance.ShowEveryCard();
                break;
            case EGameState.NewBattle:
                _button.SetButtonText("ENDTURN");
                enemyIndex++;
                turnIndex = 0;
                SetEnemy(enemyIndex);
                ChangeGameState(EGameState.StartTurn);
                return;
            case EGameState.StartTurn:
                turnIndex += 1;
                // A lethal EndTurn hit sets GameEnd inside TakeDamage and then still chains here,
                // so this check stops the new turn; turnIndex has already been incremented.
                if (Instance.GetGameState() == EGameState.GameEnd)
                {
                    return;
                }
                currentEnemy.SetAttackPoint();
                CradManager.Instance.DrawCard(3);
                Actionpoint = maxActionPoint;
                ChangeGameState(EGameState.StandBy);
                return;
            case EGameState.RollNumber:
                OnBeginRollNumber?.Invoke();
                break;
            case EGameState.StandBy:
                // Fires the ending event only when leaving RollNumber, so other entries into
                // StandBy leave shaking numbers untouched.
                if (GetGameState()==EGameState.RollNumber)
                {
                    OnEndingRollNumber?.Invoke();
                }
                break;
            case EGameState.EndTurn:
                // Enemy damage lands at the end of every turn, before the next turn's draw and
                // action-point refill.
                TakeDamage(currentEnemy.GetDamage());
                ChangeGameState(EGameState.StartTurn);
                return;
            case EGameState.BattleOver:
                _button.SetButtonText("PICKCARD");
                CradManager.Instance.ResetCard();
                CradManager.Instance.SetPickNewCard();
                break;
            case EGameState.GameEnd:
                _button.GameEnd();
                GameState = gameState;
                return;
            default:
                break;
        }
        GameState = gameState;
    }

    public EGameState GetGameState()
    {
        return GameState;
    }

    public event Action OnBeginRollNumber;
    public event Action OnEndingRollNumber;

    /// <summary>
    /// Compares the exact runtime type, so only an EnemyMultiNumber uses its own damage method and
    /// every other enemy loses HitPoint directly.
    /// </summary>
    public void ApplyDamage(int damage)
    {
        currentEnemy.GetComponent<Animator>().SetTrigger(IsInjured);
        AudioManager.Instance.PlaySfx(currentEnemy.InjureSFX);
        if (currentEnemy.GetType() == typeof(EnemyMultiNumber))
        {
            (currentEnemy as EnemyMultiNumber)?.EnemyMultiHPTakeDamage(damage);
            return;
        }

        currentEnemy.HitPoint -= damage;
    }
    

    public void TakeDamage(int damage)
    {
        currentEnemy.GetComponent<Animator>().SetTrigger(IsAttack);
        AudioManager.Instance.PlaySfx(currentEnemy.attackSFX);
        Hero.Instance.HitPoint -= damage;
    }

    public void Heal(int heal)
    {
        Hero.Instance.HitPoint += heal;
    }

    /// <summary>
    /// Random.Range's integer upper bound is exclusive, so with DiceFace 6 this returns 1 to 6.
    /// Faces above 10 play the d20 sound.
    /// </summary>
    public int GetRolledNumber()
    {
        AudioManager.Instance.PlaySfx(DiceFace > 10 ? rollD20 : rollD6);
        var number = Random.Range(1, DiceFace + 1);
        _rollResultVisual.ShowRollResult(number);
        return number;
    }

    /// <summary>
    /// Destroys every marker and spawns actionPoint new ones from (-7, -4.45) going up by 0.5; 3
    /// points sit at y -4.45, -3.95 and -3.45.
    /// </summary>
    private void RefreshActionPointVisual()
    {
        if (actionPointGameObjects.Count > 0)
        {
            foreach (var actionPointObject in actionPointGameObjects)
            {
                Destroy(actionPointObject);
            }
            actionPointGameObjects.Clear();
        }
        
        var pos = new Vector3(-7f, -4.45f, 0f);
        for (int i = 0; i < actionPoint; i++)
        {
            var go=Instantiate(actionPointGameObject, pos, Quaternion.identity);
            actionPointGameObjects.Add(go);
            pos.y += 0.5f;
        }
    }

    /// <summary>
    /// On the last enemy, CheckWin ends the game and the enemy stays visible; otherwise it is
    /// hidden and card picking begins.
    /// </summary>
    public void EnemyDefeated()
    {
        if (CheckWin())
        {
            return;
        }
        currentEnemy.gameObject.SetActive(false);
        ChangeGameState(EGameState.BattleOver);
    }

    /// <summary>
    /// Hides every enemy before showing index i; an index past the list's end throws.
    /// </summary>
    private void SetEnemy(int i)
    {
        foreach (var enemy in _enemies)
        {
            enemy.gameObject.SetActive(false);
        }
        currentEnemy = _enemies[i];
        currentEnemy.gameObject.SetActive(true);
    }

    public void SetDiceFace(int faces)
    {
        DiceFace = faces;
    }

    public void AnimationPause(float sec)
    {
        var lastState = GameState;
    }

    /// <summary>
    /// True only when the enemy just beaten sits at the last list index.
    /// </summary>
    private bool CheckWin()
    {
        if (enemyIndex == _enemies.Count-1)
        {
            _button.win.SetActive(true);
            ChangeGameState(EGameState.GameEnd);
            return true;
        }
        return false;
    }
}
