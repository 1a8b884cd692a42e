/// <summary>
/// Two operation kinds, OperType_CaseAndPackage and upgrade, values 0 and 1.
/// </summary>
public enum OperType
{
    OperType_CaseAndPackage,
    upgrade
}
