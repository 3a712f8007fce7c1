/// <summary>
/// Four serializable integer modes, None through PermaLocked, valued 0 to 3.
/// </summary>
[System.Serializable]
public enum MovementTransferOnJump {
	None = 0,
	InitTransfer = 1,
	PermaTransfer = 2,
	PermaLocked = 3,
}
