/// <summary>
/// Article identifiers; None is declared last, so it takes the highest underlying value, 18, after
/// six food articles, six books and six albums.
/// </summary>
public enum EArticleName
{
    Cafe,
    CornDog,
    Noodles,
    Lemonade,
    Onigiri,
    Taiyaki,
    BookA,
    BookB,
    BookC,
    BookD,
    BookE,
    BookF,
    AlbumA,
    AlbumB,
    AlbumC,
    AlbumD,
    AlbumE,
    AlbumF,
    None
}
