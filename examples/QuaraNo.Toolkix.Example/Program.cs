/*
 * Reads a postcode and an address line from the arguments and prints the status, full code and
 * short code.
 */
using System;
using QuaraNo.Common.Toolkix;

if (args.Length < 2)
{
    Console.WriteLine("usage: QuaraNo.Toolkix.Example <postcode> <address line>");
    return;
}

var kix = new Toolkix().Set(args[0], args[1]);
Console.WriteLine($"{kix.Status} {kix} {kix.ToString(ToolkixResult.SKIX)}");
