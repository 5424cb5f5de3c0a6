/*
 * Sweeps two spotlights back and forth as mirror images. A single angle, mRot, is advanced each
 * frame and applied to the left light, and its negation to the right. Mode records the sweep
 * direction. Each time the angle passes its current limit, the direction flips and refreshData
 * picks a new random speed and limit for the new direction.
 */
using System;
using UnityEngine;

public class MainMenuSpotlight : MonoBehaviour 
{
    public Transform mSpotlightL;
    public Transform mSpotlightR;

    public float mSpeedMin = 20f;
    public float mSpeedMax = 30f;

    public Vector2 mRotUpMax = new Vector2( -50f, -70f );
    public Vector2 mRotDownMax = new Vector2( 30f, 40f );

    float mRot = 0f;
    float mSpeed = 0f;
    float mRotLimit = 0f;

    enum Mode
    {
        Increment = 0,
        Decrement,
    };

    Mode mMode = Mode.Increment;

    void Awake()
    {
        // Integer Random.Range excludes its maximum, so the start angle is -45 to 45 degrees; the
        // next line picks direction 0 or 1.
        mRot = UnityEngine.Random.Range(0, 91) - 45;
        mMode = (Mode)UnityEngine.Random.Range( 0, 2 );

        refreshData( mMode );
    }

    void refreshData( Mode mode )
    {
        if( mode == Mode.Increment )
        {
            mSpeed = UnityEngine.Random.Range( mSpeedMin, mSpeedMax );
            // Increment moves toward a positive limit of 30 to 40 degrees by default; Decrement
            // uses a negative speed and a limit of -50 to -70.
            mRotLimit = UnityEngine.Random.Range( mRotDownMax.x, mRotDownMax.y );
        }
        else
        {
            mSpeed = -UnityEngine.Random.Range( mSpeedMin, mSpeedMax );
            mRotLimit = UnityEngine.Random.Range( mRotUpMax.x, mRotUpMax.y );
        }
    }

    void Update () 
    {
        mRot += mSpeed * Time.deltaTime;

        if( mMode == Mode.Increment )
        {
            if( mRot > mRotLimit )
            {
                mMode = Mode.Decrement;
                refreshData( mMode );
            }
        }
        else
        {
            if( mRot < mRotLimit )
            {
                mMode = Mode.Increment;
                refreshData( mMode );
            }
        }

        mSpotlightL.localRotation = Quaternion.Euler( 0, 0, mRot );
        mSpotlightR.localRotation = Quaternion.Euler( 0, 0, -mRot );
    }
}
