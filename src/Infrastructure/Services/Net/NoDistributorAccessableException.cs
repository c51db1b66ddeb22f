using System;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    /// <summary>
    /// The distributors could not be read.
    /// </summary>
    public class NoDistributorAccessableException : Exception
    {
    }
}
