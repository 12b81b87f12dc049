/*
 * Base behaviour for a playable card. Outside StartGame it eases toward its default position each
 * physics step. It can be dragged in StandBy and is played by releasing it above y = 0 when the
 * action points cover its cost. Subclasses override CardAction and call the base, which discards
 * the card and plays its sound. The collider is off between GameManager's begin-roll and end-roll
 * events, and in BattleOver a click picks the card as a reward instead.
 */
using TMPro;
using UnityEngine;

public abstract class Card : MonoBehaviour
{
    [SerializeField] protected AudioClip pickupAudio;
    [SerializeField] protected AudioClip cardAudio;

    private Vector3 defaultPos;
    private Collider2D _collider2D;
    [SerializeField] protected int cost = 0;
    public int Cost
    {
        get { return cost; }
        // The setter keeps the cost label in step; writing the field directly leaves the label
        // unchanged.
        set { cost = value; costText.text = cost.ToString(); }
    }
    [SerializeField] protected TextMeshPro costText;
    protected RollableNumber costRollableNumber;
    protected virtual void Awake()
    {
        _collider2D = GetComponent<Collider2D>();
        defaultPos = transform.position;
        costRollableNumber = costText.GetComponent<RollableNumber>();
    }
    protected virtual void Start()
    {
        GameManager.Instance.OnBeginRollNumber += OnBeginRoll;
        GameManager.Instance.OnEndingRollNumber += OnEndRoll;
        // Whenever the cost label's RollNumber event fires, the cost takes the latest rolled value
        // from GameManager.
        costRollableNumber.RollNumber += () =>
        {
            Cost = GameManager.Instance.GetRolledNumber();
        };

    }

    private void FixedUpdate()
    {
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.StartGame) return;
        MoveToTarget();
    }

    private void OnMouseDown()
    {
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.BattleOver)
        {
            CradManager.Instance.CardPick(this.gameObject);
        }
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.StandBy)
        {
            AudioManager.Instance.PlaySfx(pickupAudio);
        }
    }

    private void OnMouseDrag()
    {
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.StandBy || GameManager.Instance.GetGameState() == GameManager.EGameState.DragCard)
        {
            GameManager.Instance.ChangeGameState(GameManager.EGameState.DragCard);
            DragCardVisual();
            // DragCardVisual has just set z to 0, so z is overridden to -7 for the dragged card.
            Vector3 setPos = new Vector3(transform.position.x, transform.position.y, -7);
            transform.position = setPos;
            GameManager.Instance.dragingCard = this;
          
        }
    }

    private void OnMouseUp()
    {
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.DragCard)
        {
            // A release above the world y = 0 line tries to play the card. A release below returns
            // to StandBy, and the card eases back to its hand slot.
            if (transform.position.y > 0)
            {
                if (CheckActionCost())
                {
                    CardAction();
                }
            }
            else 
            { 
                if (GameManager.Instance.GetGameState()==GameManager.EGameState.GameEnd) { return; }
                GameManager.Instance.ChangeGameState(GameManager.EGameState.StandBy); 
            }
        }
    }
    protected void DragCardVisual()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;
        transform.position = mousePosition;
    }

    public virtual void CardAction()
    {
        CradManager.Instance.DiscardCard(this.gameObject);
        AudioManager.Instance.PlaySfx(cardAudio);
    }

    private void OnBeginRoll()
    {
        if (_collider2D != null)
            _collider2D.enabled = false;
    }
    private void OnEndRoll()
    {
        if (_collider2D != null)
            _collider2D.enabled = true;
    }

    private bool CheckActionCost()
    {

        // The cost is deducted only when it is affordable. For example, cost 2 with 3 points
        // leaves 1, while cost 4 with 3 points rejects the play and returns to StandBy.
        if (cost > GameManager.Instance.Actionpoint)
        {
            GameManager.Instance.ChangeGameState(GameManager.EGameState.StandBy);
            return false;
        }
        else
        {
           
            GameManager.Instance.Actionpoint = GameManager.Instance.Actionpoint - cost;
             return true;
        }
    }
    public void SetDefaultPos(Vector3 pos)
    {
        defaultPos = pos;

    }

    public void MoveToDefaultPos()
    {
        transform.position = defaultPos;
    }

    private void MoveToTarget()
    {
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.DragCard && GameManager.Instance.dragingCard == this) { return; }
        // Moves 20% of the remaining distance each fixed step, so the card slows as it nears the
        // target. The card being dragged is skipped so it stays under the mouse.
        transform.position = Vector3.Lerp(transform.position, defaultPos, 0.2f);

    }
}
