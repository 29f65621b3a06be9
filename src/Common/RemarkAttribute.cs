using System;

namespace QuaviNia.TaldeTia.Common.ComponentModel;

/// <summary>
/// A readable description of a class, such as a job.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RemarkAttribute : Attribute
{
    public string Description { get; set; }
}
