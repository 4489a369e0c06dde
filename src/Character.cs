/*
 * Serializable record of one player's saved state: identity, menu and scene flags, camera
 * sensitivity, seven floats for a position and a rotation, inventory and mission counters, and app
 * settings.
 */
using System;

#region Character
[Serializable]
public class Character
{
    public string name;
	public string namePrefab;
    /// <summary>
    /// These three flags start true, so a new Character that has not been filled from saved data
    /// describes the start-menu, first-scene state.
    /// </summary>
    public bool _isGameOver = true;
    public bool _IsStartGameMenu = true;
    public bool _IsFirstStartScene = true;

    public float _cameraSensX = 4.0f;
    public float _cameraSensY = 2.0f;

    // Player stat
    public int _health;
	public float _x, _y, _z, _xRot, _yRot, _zRot, _wRot;
    public int _fireCount;
    public int _levelNumber;
    public int _currentPlanet;
    public bool _IsBriefCaseInHand = true;
    public bool _IsGotPistol = true;
    public bool _IsGotBat;
    public int _moneyCount;
    public int _bulletCount;
    public int _bulletCountRifle;


    public int _currentStar;

    public float _additionalTime;
    public bool _isWaitScene;
    public int _countLaunchGame;
    public bool _isRatingClicked;
    public bool _isActive;
    public int _currentLang;
    public bool _IsAdsDisabled;
}
#endregion
