using UnityEngine;

public class FillerBonusGame : Filler 
{
	public const float 			FULL_WIDTH	= 248.0f;
	public const float 			FULL_HEIGHT	= 258.0f;
	
	BonusGameViewController m_controller_game;
	
	/// <summary>
	/// Shows the game's view at offset and takes its points when it is over.
	/// </summary>
	public FillerBonusGame(Vector2 offset, BonusGameViewController game) : base(new Rect(offset.x, offset.y, FULL_WIDTH, FULL_HEIGHT))
	{
		m_controller_game = game;
		m_controller_game.GameOverDelegate = BonusGameViewController_GameOver;
		AddSubview(m_controller_game.View);
		m_tsm.State = BaseState.SETUP;
	}

	public override void StateChanged(BaseState state)
	{	
		switch (state)
		{
		case BaseState.ENTERING:
			m_controller_game.Start();
			break;
		}
	}

	//Must assign the return value.
	private void BonusGameViewController_GameOver(int points)
	{
		m_rtn_value = points;
		Close();
	}

	protected override void Update()
	{
		// Each frame the bonus game is advanced by the frame's delta time; base.Update is not
		// called here.
		m_controller_game.Update(FTTime.deltaTime);
	}

	public override void MouseDown(GUIEvent state)
	{

	}
	
	public override void Skip()
	{
		m_controller_game.Skip();
	}
}
