/// <summary>
/// Powerup indexes its go_objects by this order.
/// </summary>
public enum PowerupType { CloneCloner, CloneKiller, EggCloner, HealthBox, Shield }

public enum PowerupState { None, Idle, Descend, Picked }

/// <summary>
/// GameMenu.SetState maps each state to its panel ID.
/// </summary>
public enum GameMenuState { None, Main, InGame, Pause, GameOver, Rescue, GetReady, BuyRescue, StoreMessage, MultiStart, MultiMessage, More }

public enum PublisherType { GooglePlay, Amazon }

public enum ControlType { Tap, LeftRight, Automatic }

public enum KillType { Button, Swipe, Mouse }

public enum BuyLocation { Main, Ingame }

public enum BossState { Idle, MoveToScreen, OnScreen, MoveOutScreen, DeathSceen }

public enum RunPlatform { Editor, Android, iOS }

public enum DestroyMode { KeepEverywhereElse, KeepOnlyOnThisPlatform }

public enum FlurryEventType { DiedAtObstacle, BeltEarnedViaTwitter, BeltEarnedViaFacebook }
