/// <summary>
/// Abstract player look, step and heartbeat distances tagged with a location type. GetSettings
/// builds the location subclass, falling back to the defaults for unlisted types, and returns it
/// through DifficultySettings. The result is usually a difficulty wrapper whose values are computed
/// on each read from the location object.
/// </summary>
public abstract class PlayerSettings
{
	public LocationType SettingsType { get; }

	public abstract float LookDistance { get; }
	public abstract float StepsDistance { get; }
	public abstract float HearbeatDistance { get; }

	public PlayerSettings(LocationType t)
	{
		SettingsType = t;
	}

	public static PlayerSettings GetSettings(LocationType t)
	{
		PlayerSettings settings;

		switch (t)
		{
			case LocationType.Default:
				settings = new DefaultPlayerSettings(t);
				break;
			case LocationType.Park:
				settings = new ParkPlayerSettings(t);
				break;
			case LocationType.Building:
				settings = new BuildingPlayerSettings(t);
				break;
			case LocationType.Basement:
				settings = new BasementPlayerSettings(t);
				break;
			case LocationType.Labyrinth:
				settings = new LabyrinthPlayerSettings(t);
				break;
			case LocationType.Tent:
				settings = new TentPlayerSettings(t);
				break;
			default:
				settings = new DefaultPlayerSettings(t);
				break;
		}

		return DifficultySettings.GetSettings(settings);
	}
}
