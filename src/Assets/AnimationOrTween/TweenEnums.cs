namespace AnimationOrTween
{
	/// <summary>
	/// Which way to play the animation or tween.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Keep Reverse, Toggle and Forward at -1, 0 and 1; DisableCondition uses the same numbers
		/// for reverse and forward.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	};

	/// <summary>
	/// Enum related to Animation.onFinished option -- when to disable the game object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Same -1 and 1 as Direction's Reverse and Forward; keep them matching.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	};

	/// <summary>
	/// What to do with the 'enabled' property of the animation.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	};

	/// <summary>
	/// What events will trigger the animation to start playing.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values follow declaration order, so add new triggers only at the end.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
