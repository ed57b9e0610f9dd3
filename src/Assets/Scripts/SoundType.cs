// Indexes SoundManager.lstSound; element 0 is the background loop.
public enum SoundType
{
    Click = 1, Hit, Coin, Over
}
