/// <summary>
/// Abstract set of enemy look, step and speed values tagged with a location type. GetSettings picks
/// the concrete class for the location, giving unknown types the defaults, then passes it through
/// DifficultySettings. Callers therefore receive a difficulty wrapper, or the bare location object
/// if the difficulty matches no case. Wrappers copy SettingsType from the object they wrap.
/// </summary>
public abstract class EnemySettings
{
	public LocationType SettingsType { get; }

	public abstract float LookDistance { get; }
	public abstract float LookAngle { get; }
	public abstract float StepsDistance { get; }
	public abstract float SpeedPatrol { get; }
	public abstract float SpeedHunting { get; }

	public EnemySettings(LocationType t)
	{
		SettingsType = t;
	}

	public static EnemySettings GetSettings(LocationType t)
	{
		EnemySettings settings;

		switch (t)
		{
			case LocationType.Default:
				settings = new DefaultEnemySettings(t);
				break;
			case LocationType.Park:
				settings = new ParkEnemySettings(t);
				break;
			case LocationType.Building:
				settings = new BuildingEnemySettings(t);
				break;
			case LocationType.Basement:
				settings = new BasementEnemySettings(t);
				break;
			case LocationType.Labyrinth:
				settings = new LabyrinthEnemySettings(t);
				break;
			case LocationType.Tent:
				settings = new TentEnemySettings(t);
				break;
			default:
				settings = new DefaultEnemySettings(t);
				break;
		}

		return DifficultySettings.GetSettings(settings);
	}
}
