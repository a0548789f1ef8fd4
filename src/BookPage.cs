using UnityEngine;

public class BookPage : MonoBehaviour
{
    private Book bookParent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Book.Start calls this for each page found among its children.
    /// </summary>
    public void SetParent(Book b) {
        bookParent = b;
    }
}
