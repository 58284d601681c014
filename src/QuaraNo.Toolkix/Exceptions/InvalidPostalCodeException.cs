/*
 * Exception type for a rejected postal code; it carries no message or data.
 */
using System;

namespace QuaraNo.Common.Toolkix;

public class InvalidPostalCodeException : Exception
{
    public InvalidPostalCodeException() : base()
    {
    }
}
