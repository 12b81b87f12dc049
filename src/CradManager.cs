/*
 * Keeps the deck as library (draw pile), hand and discard lists of card objects, plus the reward
 * cards offered after a battle. Drawing takes from the front of the library and refills it from
 * the shuffled discard when it runs out. Every change to the hand recomputes the cards' default
 * positions, so they ease into a centred row. It can also lay out or hide every owned card at
 * once, and it shuffles lists in place with Fisher–Yates.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using Random = UnityEngine.Random;

public class CradManager : MonoBehaviour
{
    [SerializeField] private List<GameObject> CardStart = new List<GameObject>();
    [SerializeField] private List<GameObject> PickAbleCardPool = new List<GameObject>();
    [SerializeField] private List<GameObject> PickAbleCards = new List<GameObject>();

    [SerializeField] private List<GameObject> CardLibrary = new List<GameObject>();
    [SerializeField] private List<GameObject> CardHand = new List<GameObject>();
    [SerializeField] private List<GameObject> CardDiscard = new List<GameObject>();
    [SerializeField] AudioClip drawAudio;

    [SerializeField] private Vector3 HandPos;
    [SerializeField] private Vector3 LibraryPos;
    [SerializeField] private Vector3 DiscardPos;

    public static CradManager Instance;
    private void Awake()
    {
        Instance = this;

        foreach (var item in CardStart)
        {
            // Each start card is cloned once at the library position and kept inactive until
            // drawn.
            GameObject card = Instantiate(item, LibraryPos, quaternion.identity);
            CardLibrary.Add(card);
            card.SetActive(false);
        }
    }


    public void DrawCard(int drawNumber)
    {
        // The hand is capped at five; with 3 in hand and a request for 4, only 2 are drawn.
        if (CardHand.Count + drawNumber >= 5)
        {
            drawNumber = 5 - CardHand.Count;
        }

        if (drawNumber < 1)
        {
            return;
        }

        for (int i = 0; i < drawNumber; i++)
        {
            // When the library runs out mid-draw the discard is shuffled in; if both are empty,
            // drawing stops early.
            if (CardLibrary.Count < 1)
            {
                if (CardDiscard.Count < 1)
                {
                    return;
                }
                ShuffleDiscardToLibrary();
            }

            GameObject drawCard = CardLibrary[0];
            CardLibrary.Remove(drawCard);
            AddCardToHand(drawCard);
            AudioManager.Instance.PlaySfx(drawAudio);
        }
    }

    private void ShuffleDiscardToLibrary()
    {
        foreach (GameObject cardObject in CardDiscard)
        {
            CardLibrary.Add(cardObject);
            cardObject.transform.position = LibraryPos;
            cardObject.GetComponent<Card>().SetDefaultPos(LibraryPos);
        }

        CardDiscard.Clear();
        ShuffleCards(CardLibrary);
    }

    void Update()
    {

    }

    private void AddCardToHand(GameObject card)
    {
        card.SetActive(true);
        CardHand.Add(card);
        ReArrangeHand();
    }

    public void DiscardCard(GameObject card)
    {
        if (CardHand.Contains(card))
        {
            CardHand.Remove(card);
        }
        CardDiscard.Add(card);
        card.transform.position = DiscardPos;
        card.SetActive(false);
        ReArrangeHand();
    }

    private void ReArrangeHand()
    {
        float boardIndex = 0.5f;
        // Slots are 2.6 units apart and centred on HandPos. With 3 cards the offsets are -1, 0 and
        // 1, which gives x shifts of -2.6, 0 and 2.6.
        float handcount = CardHand.Count / 2f;

        foreach (GameObject card in CardHand)
        {
            float offsetValue = boardIndex - handcount;
            Vector3 cardOffset = HandPos;
            cardOffset.x += offsetValue * 2.6f;
            card.GetComponent<Card>().SetDefaultPos(cardOffset);
            boardIndex += 1;
        }
    }

    public void ResetCard()
    {
        // The hand is copied first because DiscardCard removes from CardHand, which cannot change
        // while it is being enumerated.
        List<GameObject> cardToremove = new List<GameObject>();

        foreach (var card in CardHand)
        {
            cardToremove.Add(card);
        }

        foreach (var card in cardToremove)
        {
            DiscardCard(card);
        }

        ShuffleDiscardToLibrary();
    }

    public void SetPickNewCard()
    {
        // The pool is shuffled in place and its first three entries are cloned as the offer at x
        // -5, 0 and 5, so the pool needs at least three entries.
        ShuffleCards(PickAbleCardPool);
        GameObject leftCard = Instantiate(PickAbleCardPool[0], new Vector3(-5, 0, 0), quaternion.identity);
        GameObject middleCard = Instantiate(PickAbleCardPool[1], new Vector3(0, 0, 0), quaternion.identity);
        GameObject rightCard = Instantiate(PickAbleCardPool[2], new Vector3(5, 0, 0), quaternion.identity);

        PickAbleCards.Add(leftCard);
        PickAbleCards.Add(middleCard);
        PickAbleCards.Add(rightCard);

    }

    public void CardPick(GameObject cardGameObject)
    {
        CardLibrary.Add(cardGameObject);
        // The picked card leaves the offer list, so the two remaining entries are the unpicked
        // cards and get destroyed. The chosen one stays in the library, inactive.
        PickAbleCards.Remove(cardGameObject);
        cardGameObject.SetActive(false);
        Destroy(PickAbleCards[0]);
        Destroy(PickAbleCards[1]);
        PickAbleCards.Clear();
        GameManager.Instance.ChangeGameState(GameManager.EGameState.NewBattle);
    }

    public void ShowEveryCard()
    {
        List<GameObject> cardList = new List<GameObject>(CardLibrary);
        cardList.AddRange(CardDiscard);
        cardList.AddRange(CardHand);

        float boardIndex = 0.5f;
        float handcount = cardList.Count / 2f;

        foreach (GameObject card in cardList)
        {
            card.SetActive(true);
            float offsetValue = boardIndex - handcount;
            // Uses the hand's spacing, shifted 2 up and 8 down in z. Only the transform moves, not
            // the default position, so Card.FixedUpdate leaves the layout in place only during
            // StartGame.
            Vector3 cardOffset = HandPos+new Vector3(0,2,-8);
            cardOffset.x += offsetValue * 2.6f;
            boardIndex += 1;
            card.transform.position = cardOffset;
        }
    }

    public void HideEveryCard()
    {
        List<GameObject> cardList = new List<GameObject>(CardLibrary);
        cardList.AddRange(CardDiscard);
        cardList.AddRange(CardHand);


        foreach (GameObject card in cardList)
        {
            Card cardComponent= card.GetComponent<Card>();
            // Setting both default and current position stops the card from easing back from where
            // ShowEveryCard put it.
            cardComponent.SetDefaultPos(LibraryPos);
            cardComponent.transform.position = LibraryPos ;
            card.SetActive(false);

        }
    }

    public void ShuffleCards(List<GameObject> cards)
    {
        int listCount = cards.Count;
        int ListIndexLimit = listCount - 1;
        for (int i = 0; i < ListIndexLimit; i++)
        {
            // Integer Random.Range excludes its upper bound, so index i swaps with a random index
            // from i up to the last.
            int randomIndex = Random.Range(i, listCount);
            (cards[i], cards[randomIndex]) = (cards[randomIndex], cards[i]);
        }
    }

    public void ShuffleCards()
    {
        // Same shuffle as the overload above, applied in place to the library list itself.
        List<GameObject> cards=CardLibrary;
        int listCount = cards.Count;
        int ListIndexLimit = listCount - 1;
        for (int i = 0; i < ListIndexLimit; i++)
        {
            int randomIndex = Random.Range(i, listCount);
            (cards[i], cards[randomIndex]) = (cards[randomIndex], cards[i]);
            
        }
    }

    private void FixedUpdate()
    {
    }
}
