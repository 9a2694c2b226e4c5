/// <summary>
/// Battle events that AudioController.OnEvent turns into sounds.
/// </summary>
public enum GameEvent
{
    StepPole,
    StepOnEnemy,
    CollectCoin,
    GameOver,
    HeroJump1,
    HeroJump2,
    PlayAgainBtnTouch
}
