/// <summary>
/// Object tree built by RealisationController from the strategy JSON. A strategy holds occasions,
/// each occasion holds situations, each situation holds conditions and sub-situations, and each
/// sub-situation holds conditions and actions. Empty JSON arrays leave the matching arrays null.
/// </summary>
public class RealisationStrategie
{
    public RealisationOccasion[] occasions;
    public RealisationReportInfo report;
}

public class RealisationOccasion
{
    public string occasion;
    public RealisationSituation[] situations;
}

public class RealisationSituation
{
    public RealisationCondition[] conditions;
    public RealisationSubSituation[] sub_situations;
}

public class RealisationCondition
{
    public string parament;
    public string relation;
    public string value;
    public string[] valueArray;
}

public class RealisationAction
{
    public string type;
    public string content;
}

public class RealisationSubSituation
{
    public RealisationCondition[] conditions;
    public RealisationAction[] actions;
}

public class RealisationReportInfo
{
    public int dimension;
    public string value;
}
