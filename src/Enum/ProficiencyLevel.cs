/*
 * Five proficiency levels, numbered 0 to 4 in declared order.
 */
namespace QuaviNia.TaldeTia.AIStudy.Enum;

/// <summary>
/// 熟练度等级
/// </summary>
public enum ProficiencyLevel
{
    BeginnerUnmastered,

    BeginnerMastered,

    IntermediateUnmastered,

    IntermediateMastered,

    Advanced
}
