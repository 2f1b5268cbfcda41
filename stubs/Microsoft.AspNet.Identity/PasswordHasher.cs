// Stand-in for Microsoft.AspNet.Identity's PasswordHasher: hashes and verifies through
// Microsoft.Extensions.Identity.Core's PasswordHasher in its V2 compatibility mode, the format
// of the stored hashes.
using Microsoft.Extensions.Options;
using Core = Microsoft.AspNetCore.Identity;

namespace Microsoft.AspNet.Identity;

public enum PasswordVerificationResult
{
    Failed,
    Success,
    SuccessRehashNeeded
}

public class PasswordHasher
{
    static readonly Core.PasswordHasher<object> Hasher = new(Options.Create(
        new Core.PasswordHasherOptions { CompatibilityMode = Core.PasswordHasherCompatibilityMode.IdentityV2 }));

    public virtual string HashPassword(string password) => Hasher.HashPassword(null!, password);

    public virtual PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword) =>
        (PasswordVerificationResult)(int)Hasher.VerifyHashedPassword(null!, hashedPassword, providedPassword);
}
