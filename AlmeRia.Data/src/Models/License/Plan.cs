using System.Text.Json.Serialization;

namespace AlmeRia.Data.Models.License;

//A plan contém o título, subtítulo, preço e duração da licença.
public class Plan
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Subtitle { get; set; }
    public decimal Price { get; set; }
    public PlanDuration Duration { get; set; }

    /// <summary>
    /// System.Text.Json binds the parameters by name. Id has no parameter, so it is set afterwards
    /// from its property.
    /// </summary>
    [JsonConstructor]
    public Plan(string title, string subtitle, decimal price, PlanDuration duration)
    {
        Title = title;
        Subtitle = subtitle;
        Price = price;
        Duration = duration;
    }
}
