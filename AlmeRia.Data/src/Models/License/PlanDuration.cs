/*
 * Plan lengths in years; each member's value equals its year count.
 */
namespace AlmeRia.Data.Models.License;

public enum PlanDuration
{
    OneYear = 1,
    TwoYears = 2,
    ThreeYears = 3
}
