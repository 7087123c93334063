/*
 * Builds a VerifyLicense from two file strings and an expiry handler.
 */
using AlmeRia.Data.Licensing.Services;

namespace AlmeRia.Data.Licensing.Interfaces;

public interface IVerifyLicenseFactory
{
    VerifyLicense Create(string licenseFile, string pkFile, ILicenseExpiredHandler handler);
}
