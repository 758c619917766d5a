/*
 * Counts a label's number toward a target in about AnimationTime seconds. SetNumber stores the gap
 * from the current value, turns the component back on and can replay a scale tween. Update then
 * steps _AnimationNumber each frame, stops at the target and turns itself off. UpdateNumber
 * formats the text only when the value has changed. InitNumber sets the value at once, without
 * animating.
 */
using UnityEngine;
using System.Text;

public class YMUINumberAnimation : MonoBehaviour
{
	public float				AnimationTime		= 0.3f;

	long						_BeforeNumber		=-1;
	long						_AnimationNumber;
	long						_AnimationTargetNumber;
	long						_AnimationTotalNumber;

	public UILabel				NumberLabel;
	public TweenScale			ValueScale;
	public bool					SetComma			= true;
	public bool					Scale				= true;
	public bool					Bracket;

	void Start()
	{
	}



	void Update()
	{
		float DeltaTime		= Time.deltaTime;

		// Each frame moves the frame's share of the whole gap. For a gap of 600, AnimationTime 0.3
		// and a frame of 0.016 s, the step is 32, so the count lasts about 0.3 s.
		int Move = (int)( ( DeltaTime * _AnimationTotalNumber ) / AnimationTime );
		if( _AnimationTotalNumber > 0 )
		{
			// A step of at least one keeps small gaps moving when the share rounds down to zero.
			if( Move <= 0 )
			{
				Move = 1;
			}
		}
		else
		{
			if( Move >= 0 )
			{
				Move = -1;
			}
		}



		_AnimationNumber	+= Move;

		
		if( _AnimationTotalNumber > 0 )
		{
			if( _AnimationNumber >= _AnimationTargetNumber )
			{
				_AnimationNumber = _AnimationTargetNumber;

				this.enabled = false;
			}
		}
		else
		{
			if( _AnimationNumber <= _AnimationTargetNumber )
			{
				_AnimationNumber = _AnimationTargetNumber;

				this.enabled = false;
			}
		}

		
		UpdateNumber();
	}


	void UpdateNumber()
	{
		// _BeforeNumber starts at -1, so the first real value is always written.
		if( _BeforeNumber == _AnimationNumber )
		{
			return;
		}



		_BeforeNumber			= _AnimationNumber;

		if( NumberLabel != null )
		{
			StringBuilder Builder	= new StringBuilder();

			if( Bracket == true )
			{
				Builder.Append( "(" );
			}

			if( SetComma == true )
			{
				// Groups thousands, so 1234567 becomes 1,234,567 with the current culture's
				// separator.
				Builder.Append( _AnimationNumber.ToString( "#,##0" ) );
			}
			else
			{
				Builder.Append( _AnimationNumber.ToString() );
			}

			if( Bracket == true )
			{
				Builder.Append( ")" );
			}

			NumberLabel.text	= Builder.ToString();
		}
	}



	public void InitNumber( long Number )
	{
		// The target is left unchanged, so a later SetNumber with the old target still returns
		// early.
		if( _AnimationNumber == Number )
		{
			return;
		}

		_AnimationNumber = Number;

		UpdateNumber();
	}


	public void SetNumber( long Number )
	{
		if( _AnimationTargetNumber == Number )
		{
			return;
		}


		YMUINumberAnimation	AnimationComponent	= gameObject.GetComponent<YMUINumberAnimation>();
		_AnimationTotalNumber					= Number - _AnimationNumber;
		_AnimationTargetNumber					= Number;
		// Turning the component on lets Update resume the stepping until the new target is
		// reached.
		AnimationComponent.enabled				= true;




		if( Scale == true )
		{
			if( ValueScale != null )
			{
				ValueScale.ResetToBeginning();
				ValueScale.Play( true );
			}
		}
	}
}
