// Stand-in for the host's data: an in-memory list of books and authors.
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Example;

public enum BookType
{
    Any,
    Novel,
    Poetry,
    ScienceFiction,
    History
}

public record Author(int Id, string Name);

public class Book
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public BookType Type { get; set; } = BookType.Novel;
    public int AuthorId { get; set; } = 1;
    public DateTime Published { get; set; } = DateTime.Today;
    public string ImageUrl { get; set; } = string.Empty;
}

public class BookFilter
{
    public BookType Type { get; set; }
    public int AuthorId { get; set; }
    public DateRange? Published { get; set; }
}

public class BookStore
{
    /// <summary>
    /// Taken by Find and Add, so a search never enumerates Books while Add is appending to it or
    /// reading its highest Id.
    /// </summary>
    private readonly object _lock = new();

    public List<Author> Authors { get; } =
    [
        new(1, "Ada Byron"), new(2, "Charles Dickens"), new(3, "Mary Shelley"), new(4, "Herodotus"), new(5, "Emily Dickinson")
    ];

    /// <summary>
    /// Type is 1 + i % 4, so it stays in 1..4 and the seed never holds Any. AuthorId is 1 + i % 5,
    /// so it stays in 1..5, matching the five authors. The month (1..12) and the day (1..28) are
    /// always valid, so every seeded book is built without throwing.
    /// </summary>
    public List<Book> Books { get; } = Enumerable.Range(1, 26).Select(i => new Book
    {
        Id = i,
        Name = "Book " + i,
        Type = (BookType)(1 + i % 4),
        AuthorId = 1 + i % 5,
        Published = new DateTime(2000 + i, 1 + i % 12, 1 + i % 28)
    }).ToList();

    /// <summary>
    /// An unknown id yields an empty string, not null, so callers can put it into text directly.
    /// </summary>
    public string AuthorName(int id) => Authors.FirstOrDefault(a => a.Id == id)?.Name ?? string.Empty;

    public List<Book> Find(BookFilter filter)
    {
        lock (_lock)
        {
            // BookType.Any, AuthorId 0 and a null range or a null end each leave that criterion
            // open, and both date bounds are inclusive. With Type Poetry, AuthorId 0 and Published
            // null, the result is every Poetry book.
            return Books.Where(b => (filter.Type == BookType.Any || b.Type == filter.Type)
                                    && (filter.AuthorId == 0 || b.AuthorId == filter.AuthorId)
                                    && (filter.Published?.Start == null || b.Published >= filter.Published.Start)
                                    && (filter.Published?.End == null || b.Published <= filter.Published.End))
                .ToList();
        }
    }

    public void Add(Book book)
    {
        lock (_lock)
        {
            // The new id is one above the current highest, so with the 26 seeded books the first
            // added book gets 27. Any id already on the book is overwritten. Max throws on an
            // empty list, so this needs Books to hold at least one book.
            book.Id = Books.Max(b => b.Id) + 1;
            Books.Add(book);
        }
    }
}
