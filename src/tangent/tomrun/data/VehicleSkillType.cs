/*
 * Vehicle skills, with Null at zero as the enum's default value.
 */
namespace tangent.tomrun.data
{
	public enum VehicleSkillType
	{
		Null,
		StarTrail,
		DoubleJump,
		SuperJump,
		Glide,
		Teleport,
		Speedup,
		Scoreup
	}
}
