/*
 * Names the reaper's skills by their indexes: ActiveSkillType for the active skill in use,
 * PassiveSkillType for the slots of the passive skill levels.
 */
public class PreferenceManager {
	public enum ActiveSkillType { BLINK = 0, SPEEDUP, FEAST, TIMEPAUSE }
	public enum PassiveSkillType { MOVEMENTSPEED = 0, CONSUMERANGE, SLOWRANGE, COOLDOWN }
}
