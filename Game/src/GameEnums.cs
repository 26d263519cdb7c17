// The game's enums. Blue is the player's side.
public enum ObjSide { Blue, Red, Civilian }

public enum ActiveObjType { none, Tank, APC, MRL, CannonTurret, RocketTurret, ResourceBuilding, Factory, Fort, Civilian }

public enum OrderTypes { none, move, assist, follow, defend, hold }

public enum GameState { notStartedYet, menu, going, paused, ended }

public enum Winner { blue, red, noone }

// Each value indexes StaticClassWithVariables.Skills, in the order StaticServiceClass.getSkillsEffect reads them.
public enum SkillsID
{
	MainTankVelocityAndManeuverability = 0,
	MainTankShootRate = 1,
	MainTankCapacity = 2,
	FirePower = 3,
	ArmorQuality = 4,
	Economic = 5,
	PriceForKill = 6,
	RepairQuality = 7,
	InGameTankRepaire = 8
}

// Each value indexes MainResContainer.sounds: 8 the select sound, 9 the close sound.
public enum SoundsID { ShortMenu = 8, Menu = 9 }

public enum MusicStat { OFF, Menu, GamePlay }

public enum TouchPhases { none, down, hold, up, moving }

public enum LowerButtonStat { none, Tank, MRL }

public enum WeaponType { Cannon, RocketLauncher }
