// Stand-in for Firebase Authentication: email accounts seeded by the host, and phone sign-in whose SMS code is logged.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public sealed class FirebaseUser
    {
        internal FirebaseUser(string userId, string email, string phoneNumber, bool verified)
        {
            UserId = userId;
            Email = email;
            PhoneNumber = phoneNumber;
            IsEmailVerified = verified;
        }

        public string UserId { get; }
        public string Email { get; }
        public string PhoneNumber { get; }
        public bool IsEmailVerified { get; }
    }

    public sealed class FirebaseAuth
    {
        class Account
        {
            public string Password;
            public FirebaseUser User;
        }

        static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        public FirebaseUser CurrentUser { get; private set; }

        /// <summary>Stand-in hook: an email account that can sign in.</summary>
        public static void AddAccount(string email, string password, bool verified, string uid)
        {
            accounts[email] = new Account { Password = password, User = new FirebaseUser(uid, email, "", verified) };
        }

        /// <summary>Stand-in hook: no accounts, nobody signed in, no codes sent.</summary>
        public static void Reset()
        {
            accounts.Clear();
            DefaultInstance.CurrentUser = null;
            PhoneAuthProvider.Reset();
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            // Only accounts added through AddAccount exist. The email lookup ignores case, and a
            // failure is a FirebaseException that carries just a message.
            if (email == null || !accounts.TryGetValue(email, out Account account))
            {
                return Fail("No account exists for this email address.");
            }
            if (account.Password != password)
            {
                return Fail("The password is wrong for this account.");
            }
            CurrentUser = account.User;
            return Task.FromResult(CurrentUser);
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (credential == null || !PhoneAuthProvider.SentCodes.TryGetValue(credential.VerificationId ?? "", out string code)
                || code != credential.Code || !PhoneAuthProvider.Numbers.TryGetValue(credential.VerificationId, out string phone))
            {
                return Fail("The SMS verification code is invalid.");
            }
            // Firebase generates each user's uid, but here it is derived from the number:
            // "+4912345678" always signs in as "phone4912345678".
            CurrentUser = new FirebaseUser("phone" + phone.Substring(1), "", phone, false);
            return Task.FromResult(CurrentUser);
        }

        public void SignOut()
        {
            CurrentUser = null;
        }

        static Task<FirebaseUser> Fail(string message)
        {
            return Task.FromException<FirebaseUser>(new FirebaseException(message));
        }
    }

    public class Credential
    {
        internal Credential(string verificationId, string code)
        {
            VerificationId = verificationId;
            Code = code;
        }

        internal string VerificationId { get; }
        internal string Code { get; }
    }

    public sealed class PhoneAuthProvider
    {
        public delegate void VerificationCompleted(Credential credential);
        public delegate void VerificationFailed(string error);
        public delegate void CodeSent(string verificationId, ForceResendingToken token);
        public delegate void CodeAutoRetrievalTimeOut(string verificationId);

        /// <summary>Stand-in hook: the code "sent" for each verification id.</summary>
        public static Dictionary<string, string> SentCodes = new Dictionary<string, string>();

        internal static readonly Dictionary<string, string> Numbers = new Dictionary<string, string>();
        static Random random = new Random(1);

        internal static void Reset()
        {
            SentCodes.Clear();
            Numbers.Clear();
            random = new Random(1);
        }

        public static PhoneAuthProvider GetInstance(FirebaseAuth auth)
        {
            return new PhoneAuthProvider();
        }

        /// <summary>Anything but "+" and at least 8 digits fails; otherwise a 6-digit code is logged and codeSent called.</summary>
        public void VerifyPhoneNumber(string phoneNumber, uint autoVerifyTimeOutMs, ForceResendingToken forceResendingToken,
            VerificationCompleted verificationCompleted, VerificationFailed verificationFailed,
            CodeSent codeSent, CodeAutoRetrievalTimeOut codeAutoRetrievalTimeOut)
        {
            if (phoneNumber == null || !Regex.IsMatch(phoneNumber, @"^\+[0-9]{8,}$"))
            {
                UnityEngine.Engine.Post(() => verificationFailed("The phone number must be + followed by at least 8 digits."));
                return;
            }
            string id = "verification-" + (Numbers.Count + 1);
            // No SMS is sent here; the code only goes to the log. The generator is seeded with 1
            // and re-seeded by Reset, so the same run of codes follows each Reset.
            string code = random.Next(100000, 1000000).ToString();
            SentCodes[id] = code;
            Numbers[id] = phoneNumber;
            UnityEngine.Debug.Log("SMS to " + phoneNumber + ": your verification code is " + code);
            // verificationCompleted and codeAutoRetrievalTimeOut are never called, and the timeout
            // and resend token are ignored, whereas Firebase can verify automatically or time out.
            UnityEngine.Engine.Post(() => codeSent(id, new ForceResendingToken()));
        }

        public Credential GetCredential(string verificationId, string verificationCode)
        {
            return new Credential(verificationId, verificationCode);
        }
    }

    public sealed class ForceResendingToken
    {
    }
}
