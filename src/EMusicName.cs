/// <summary>
/// Music and ambiance track names, with MusicBase as the default value 0.
/// </summary>
public enum EMusicName
{
    MusicBase,
    MusicMid,
    MusicExcited,
    AmbianceCrowd
}
