/*
 * A paged UI book. Start gathers every child BookPage, hides them all and hides the three buttons.
 * Show reveals the page last viewed, or the first page on its first call, then enables the close
 * button and the arrows. The turn methods step the index by one, and UpdateButtons hides the left
 * arrow on the first page and the right arrow on the last. Update moves the book to last sibling
 * every frame so it draws on top.
 */
using UnityEngine;

public class Book : MonoBehaviour
{
    private BookPage curActivePage;
    private int curActiveIndex;
    private BookPage[] pages;
    private int numPages;
    public TouchButton leftButton;
    public TouchButton rightButton;
    public TouchButton closeButton;

    // Start is called before the first frame update
    void Start()
    {
        pages = GetComponentsInChildren<BookPage>();
        numPages = pages.Length;

        foreach (var page in pages) {
            page.SetParent(this);
            page.gameObject.SetActive(false);
        }

        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        transform.SetAsLastSibling();
    }

    public void Show() {
        foreach (var page in pages) {
            page.gameObject.SetActive(false);
        }
        if (curActivePage != null) {
            curActivePage.gameObject.SetActive(true);
        }
        else {
            // curActiveIndex starts at 0, so it already matches this page on the first Show.
            pages[0].gameObject.SetActive(true);
            curActivePage = pages[0];
        }

        closeButton.gameObject.SetActive(true);
        UpdateButtons();

        transform.SetAsLastSibling();
    }

    public void Hide() {
        // Assumes Show has run at least once; before that curActivePage is null.
        curActivePage.gameObject.SetActive(false);
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
    }

    public void TurnPageForward() {
        curActivePage.gameObject.SetActive(false);
        // No bounds check; staying in range depends on UpdateButtons hiding the right arrow on the
        // last page.
        curActiveIndex++;
        curActivePage = pages[curActiveIndex];
        curActivePage.gameObject.SetActive(true);
        UpdateButtons();
    }

    public void TurnPageBack() {
        curActivePage.gameObject.SetActive(false);
        curActiveIndex--;
        curActivePage = pages[curActiveIndex];
        curActivePage.gameObject.SetActive(true);
        UpdateButtons();
    }

    private void UpdateButtons() {
        leftButton.gameObject.SetActive(!(curActiveIndex == 0));
        // With a single page, index 0 is also numPages-1, so both arrows stay hidden.
        rightButton.gameObject.SetActive(!(curActiveIndex == numPages-1));
    }
}
