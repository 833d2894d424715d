/*
 * A boss whose life drains every frame at a rate set by the difficulty level, goes up or down by a
 * quarter of its starting life when cubes hit it, and stops draining while gem cubes keep it
 * invincible. Awake caches components and the starting life, Start finds the sibling shield, and
 * Init resets life and sets the side that every report to LevelManager and BossController carries.
 * Each frame Update sends the life fraction and the invincibility state to LevelManager, and a
 * death goes to BossController through Die.
 */
using UnityEngine;
using Constants;
using Spine;

public class Boss : MonoBehaviour
{
	private	SideType			_side;              // Side of the level this Boss is on.

	public	int					InitLifePoints;     // Starting lives of this Boss.
	/// <summary>
	/// Copy of the inspector value taken in Awake; Init writes it back into InitLifePoints, so a
	/// reused boss always restarts from the first value.
	/// </summary>
	private	int					_initLifePoints;

	private	SkeletonAnimation	_skeletonAnimation; // Reference to change the animation.
	public	CubeTypes			Type                = CubeTypes.RedCube;  // Color of the cube that boss can recieve damage from.
	public	string				IdleAnimation       = string.Empty;
	public	string				CorrectAnimation    = string.Empty;
	public	string				IncorrectAnimation  = string.Empty;
	public	string				CorrectFX           = string.Empty;
	public	string				IncorrectFX         = string.Empty;
	private	string				_currentAnimation   = string.Empty;

	private	GameObject			_shield;                // Reference to the shield that makes the boss invincible.
	/// <summary>
	/// Float because Update drains it by a fraction each frame; heals are capped at _initLifePoints
	/// with Mathf.Min.
	/// </summary>
	private	float				_life;                  // Real-time lives (may not be an int).

	private	FXPlayer			_fxPlayer;
	/// <summary>
	/// Seconds of invincibility left; while above zero, the drain pauses and wrong-colour hits cost
	/// nothing.
	/// </summary>
	private	float				_invincibleTime;
	private	FXPlayer			_invincibleFXPlayer;    // FXPlayer componente that plays the invencibility dialog.
	public	bool				Invincible              { get {return _invincibleTime > 0;}}

	bool						_dead                   { get {return _life <= 0;}}

	void						Awake()
	{
		_fxPlayer                                       = GetComponent<FXPlayer>();
		// Both the speaker and the shield are looked up by name under the parent, so the boss must
		// sit beside children with these names.
		_invincibleFXPlayer                             = transform.parent.FindChild("InvencibleSpeaker").GetComponent<FXPlayer>();
		
		_skeletonAnimation                              = GetComponent<SkeletonAnimation>();
		// Every animation that ends resets the skeleton to its setup pose.
		_skeletonAnimation.state.End                    += EndAnimationEvent;
		
		SetAnimation(CorrectAnimation, false);
		
		_initLifePoints                                 = InitLifePoints;
		_life                                           = _initLifePoints;
	}

	void						Start()
	{
		_shield                                         = transform.parent.FindChild("Shield").gameObject;
	}

	void						Update()
	{
		if (!_dead)
		{
			if (_invincibleTime > 0)
			{
				// Clamped at zero so Invincible turns false exactly when the time runs out.
				_invincibleTime                         = Mathf.Max(0.0f, _invincibleTime - Time.deltaTime);
			}
			else
			{
				// Draining happens only while not invincible, and it may take life below zero in
				// one step.
				_life                                   -= GameplayInfo.Levels[(int)LevelManager.SINGLETON.DifficultyLevel].DiePerSecond * Time.deltaTime;
				
				// Die runs once, because from the next frame _dead stops all of Update.
				if (_dead)
				  {Die(true);}
			}
			
			LevelManager.SINGLETON.ActivateInvincibleFeedback(_side, _invincibleTime > 0);
			// A float divided by an int gives a fraction, e.g. 5 life left of 10 sends 0.5.
			LevelManager.SINGLETON.UpDateLifeBar(_side, _life / _initLifePoints);
			
			_shield.SetActive(_invincibleTime > 0);
			// The shield sound is muted whenever timeScale is anything other than exactly 1, such
			// as 0.
			_shield.audio.volume                        = Time.timeScale == 1 ? 1 : 0;
		}
	}

	public	void				Init(SideType side)
	{
		_side                                           = side;
		InitLifePoints                                  = _initLifePoints;
		_life                                           = _initLifePoints;
		_invincibleTime                                 = 0;
		
		Vector3 aux                                     = transform.localScale;
		// The left side faces normally, the right side is mirrored on x; Die restores x to 1.
		aux.x                                           = side == SideType.Left ? 1 : -1;
		transform.localScale                            = aux;
		
		SetAnimation(CorrectAnimation, false);
	}

	public	void				Die(bool ZeroLifePoints)
	{
		Vector3	aux			= transform.localScale;
		// Die puts x scale back to 1, undoing the mirroring that Init applies to the right side.
		aux.x				= 1;
		transform.localScale	= aux;
		BossController.SINGLETON.BossDie(_side, ZeroLifePoints);  
	}

	public	void				ProcessCombo(CubeTypes ComboType)
	{
		if(_dead) return;
		switch (ComboType)
		{
		case CubeTypes.RedCube:
		case CubeTypes.GreenCube:
		case CubeTypes.BlueCube:
		case CubeTypes.YellowCube:
			
			// A combo whose colour differs from Type does nothing.
			if (ComboType == Type)
			{
				// Above Easy a matching combo replaces the boss; on Easy it only plays the correct
				// animation.
				if (LevelManager.SINGLETON.DifficultyLevel > GameplayInfo.DifficultyLevel.Easy)
				{
					StopInvincibleFX();
					BossController.SINGLETON.KillAndSpawnNewBoss(_side);
				}
				else
				{
					SetAnimation(CorrectAnimation, false);
				}
			}
			break;
			
		case CubeTypes.BronzeCube:
		case CubeTypes.SilverCube:
		case CubeTypes.GoldenCube:
		case CubeTypes.DiamondCube:
			
			// Integer division: with 10 starting points a gem combo heals 10 / 4 = 2, capped at
			// the starting life.
			_life	= Mathf.Min(_initLifePoints, _life + (_initLifePoints / 4));
			LevelManager.SINGLETON.ShowLifeMessage(true, 1.0f, 100.0f, 1, _side);
			break;
		}
	}

	public	void				ProcessThrownCube(CubeTypes type)
	{
		if (_dead)
		  {return;}
		
		if (type == Type)
		{
			LevelManager.SINGLETON.ShowTutorial(TutorialInfo.TutorialSteps.Bosses1);
			// A matching cube heals a quarter, e.g. 10 points at 9.0 life gives Min(10, 11) = 10.
			_life               = Mathf.Min(_initLifePoints, _life + _initLifePoints / 4);
			LevelManager.SINGLETON.ShowLifeMessage(true, 1.0f, 100.0f, 1, _side);
			SetAnimation(CorrectAnimation, false);
			_fxPlayer.Play(CorrectFX);
			LevelManager.SINGLETON.ShowScoreMessage(30, (ComboConstants.Rewards[(int)type]).ToString(), 4, 100.0f, 1.0f, _side);
			LevelManager.SINGLETON.PlayerScore                                                              += ComboConstants.Rewards[(int)type];
		}
		else if (type >= CubeTypes.YellowCube && type <= CubeTypes.GreenCube)
		{
			if (_invincibleTime > 0.0f)
			{
				_fxPlayer.Play("cubeinvencible");
			}
			else
			{
				LevelManager.SINGLETON.ShowTutorial(TutorialInfo.TutorialSteps.Bosses2);
				
				LevelManager.SINGLETON.ShowLifeMessage(false, 1.0f, 100.0f, 1, _side);
				// With 10 starting points, 2.5 life drops to Max(0, 0.5) = 0.5, and a hit at 2.0
				// life reaches 0 and calls Die.
				_life                                                                                               = Mathf.Max(0, _life - (_initLifePoints / 4));
				SetAnimation(IncorrectAnimation, false);
				_fxPlayer.Play(IncorrectFX);
				if (_dead)
				  {
					Die(true);
				  }
			}
		}
		else	// Its a rupie
		{
			LevelManager.SINGLETON.ShowTutorial(TutorialInfo.TutorialSteps.Rupie);
			
			SetAnimation(CorrectAnimation, false);
			_fxPlayer.Play(CorrectFX);
			LevelManager.SINGLETON.ShowScoreMessage(30, (ComboConstants.Rewards[(int)type]).ToString(), 4, 100.0f, 1.0f, _side);
			LevelManager.SINGLETON.PlayerScore                                                              += ComboConstants.Rewards[(int)type];
			// Gems start at BronzeCube, so the first gem reads entry 0 of Invencibilities;
			// invincibility stacks across gems.
			_invincibleTime                                                                                 += ComboConstants.Invencibilities[type - CubeTypes.BronzeCube];
			
			_invincibleFXPlayer.Play();
		}
	}

	private	void				SetAnimation(string animName, bool loop)
	{
		_skeletonAnimation.skeleton.SetToSetupPose();                    // Re-set all animation data from the beginning (reset).
		_skeletonAnimation.state.SetAnimation(0, animName, loop);
		_currentAnimation = animName;
                    
		// Correct and Incorrect play once, then the looping idle animation is queued after them on
		// track 0.
		if (_currentAnimation == CorrectAnimation || _currentAnimation == IncorrectAnimation)
		{
			_skeletonAnimation.state.AddAnimation(0, IdleAnimation, true, 0);
		}
	}

	private	void				EndAnimationEvent(Spine.AnimationState state, int trackIndex)
	{
		_skeletonAnimation.skeleton.SetToSetupPose();
	}

	private	void				PlayInvincibleFX()
	{
		// Starting only when it is idle keeps a running clip from being restarted.
		if (!_invincibleFXPlayer.IsPlaying)
		  {_invincibleFXPlayer.Play();}
	}
                                                 
	private	void				StopInvincibleFX()
	{
		if (_invincibleFXPlayer.IsPlaying)
		  {_invincibleFXPlayer.Stop();}
	}}
