/*
 * Shows a level number, a percent label and a fill bar, and animates them from the value now on
 * screen toward a target made of a level plus a fraction. The first call to SetLevle or
 * SetMaxLevel sets the display at once through InitializeLevel. Later calls store the target and
 * call StartAnimation, which picks a capped speed. Each frame, Update moves _AnimationLevel toward
 * the target and UpdateLevel writes the labels and the fill amount. A max target shows MAX at 100%
 * once the movement stops.
 */
using UnityEngine;

public class YMUILevelGaugeObject : MonoBehaviour
{
	public UISprite			GaugeBarSprite;
	public UILabel			LevelLabel;
	public UILabel			PercentLabel;

	public float			AnimationTime	= 0.3f;
	public float			MaxSpeed		= 4.0f;

	bool					_IsInitialize;
	bool					_IsMax;

	bool					_IsAnimation;
	float					_Speed;

	int						_BeforeLevel= -1;
	float					_BeforeRadio= -1;


	/// <summary>
	/// Level and fraction currently on screen, held as one number: 3.25 means Lv.3 with a 25% fill.
	/// Only InitializeLevel and UpdateAnimation change it.
	/// </summary>
	float					_AnimationLevel = 1.0f;


	public void SetLevle( int Level, float Radio )
	{
		// A repeat of the last target returns at once, so callers can pass the same values every
		// frame without restarting the animation.
		if( _BeforeLevel == Level && _BeforeRadio == Radio )
		{
			return;
		}

		if( _IsInitialize == false )
		{
			_IsInitialize = true;
			
			InitializeLevel( Level, Radio, false );
			return;
		}

		// A normal level clears the max state, so the animation ends on the Lv display instead of
		// MAX.
		_IsMax			= false ;
		_BeforeLevel	= Level;
		_BeforeRadio	= Radio;


		StartAnimation();
	}

	public void SetMaxLevel( int Level )
	{
		if( _IsInitialize == false )
		{
			_IsInitialize = true;
			
			InitializeLevel( Level, 0, true );
			return;
		}


		// Once the gauge is in the max state, further calls return at once, even with a different
		// Level.
		if( _IsMax == true )
		{
			return;
		}


		_IsMax			= true;
		_BeforeLevel	= Level;
		_BeforeRadio	= 0;


		StartAnimation();
	}




	public void InitializeLevel( int Level, float Radio, bool IsMax  )
	{
		_IsMax			= IsMax;
		_BeforeLevel	= Level;
		_BeforeRadio	= Radio;

		{
			_AnimationLevel = _BeforeLevel + _BeforeRadio;
			UpdateLevel( _IsMax, _BeforeLevel, _BeforeRadio );
		}
	}


	void StartAnimation()
	{
		float TargetLevel = _BeforeLevel + _BeforeRadio;
		float Total = TargetLevel - _AnimationLevel;
		// When there is no gap there is nothing to animate, but a max target still needs MAX
		// written here.
		if( Total == 0.0f )
		{
			if( _IsMax == true )
			{
				UpdateLevel( true, 0, 0 );
			}
			return;
		}


		// Speed would cover the gap in AnimationTime seconds but is capped at MaxSpeed levels per
		// second. Going from 3.25 to 5.5 gives 2.25 / 0.3 = 7.5, which is capped to 4, so the move
		// takes about 0.56 s.
		_Speed			= Total / AnimationTime;
		_IsAnimation	= true;


		if( _Speed < 0 )
		{
			if( _Speed < -MaxSpeed )
			{
				_Speed = -MaxSpeed;
			}
		}
		else
		{
			if( _Speed > MaxSpeed )
			{
				_Speed = MaxSpeed;
			}
		}


	}


	void Update()
	{


		UpdateAnimation();
	}



	void UpdateAnimation()
	{
		if( _IsAnimation == false )
		{
			return;
		}


		_AnimationLevel	+= _Speed * Time.deltaTime;

		float TargetLevel = _BeforeLevel + _BeforeRadio;
		// An overshoot in either direction snaps to the target and stops the animation on this
		// frame.
		if( _Speed < 0 )
		{
			if( _AnimationLevel <= TargetLevel )
			{
				_IsAnimation	= false ;
				_AnimationLevel	= TargetLevel;
			}
		}
		else
		{
			if( _AnimationLevel >= TargetLevel )
			{
				_IsAnimation	= false ;
				_AnimationLevel	= TargetLevel;
			}
		}

		
		
		if( _IsAnimation == false && _IsMax == true )
		{
			UpdateLevel( true, 0, 0 );
			return;
		}


		// Truncation splits the value: 4.75 shows Lv.4 with a 0.75 fill, labelled 75.00%.
		int			AnimationInteger	= (int)_AnimationLevel;
		float		AnimationScala		= _AnimationLevel - AnimationInteger;
		UpdateLevel( false, AnimationInteger, AnimationScala );
	}



	void UpdateLevel( bool IsMax, int Level, float Radio )
	{
		if( IsMax == true )
		{
			LevelLabel.text = "MAX";
			PercentLabel.text = "100%";
			GaugeBarSprite.fillAmount = 1.0f;
		}
		else
		{
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			
			Builder.Append( "Lv." );
			Builder.Append( Level );
			LevelLabel.text = Builder.ToString();


			// Clearing the length reuses the builder for the percent text.
			Builder.Length	= 0;
			float Percent	= Radio * 100.0f;
			Builder.Append( Percent.ToString( "N2" ) );
			Builder.Append( "%" );

			GaugeBarSprite.fillAmount	= Radio;
			PercentLabel.text			= Builder.ToString();

		}
	}
}
