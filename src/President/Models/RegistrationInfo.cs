/*
 * Base form model for the account screens. It holds the shared fields and provides the field
 * checks that subclasses chain in GetErrorDetail. Each check returns a localized message on
 * failure or null on success, and IsValid is true only when the subclass chain yields null.
 */
using UnityEngine;

namespace President.Models
{
public class RegistrationInfo
{
    public RegistrationInfo()
    {
        // Question type 1 is the default, so secretQuestion resolves to a string key before any
        // choice is made.
        this.secretQuestionType = 1;
    }

    static readonly int MAX_LENGTH_EMAIL    = 255;
    static readonly int MIN_LENGTH_EMAIL    = 6;
    static readonly int MAX_LENGTH_PASSWORD = 255;
    static readonly int MIN_LENGTH_PASSWORD = 6;
    static readonly int MAX_LENGTH_SECRET   = 45;

    public string mail { get; set;}
    public string password { get; set;}
    public string passwordConfirm { get; set; }
    public int secretQuestionType { get; set;}
    public string secretAnswer { get; set;}
    /// <summary>
    /// The key is built from the type number; type 3, for example, looks up SECRET_QUESTION_3.
    /// </summary>
    public string secretQuestion { get { return GameString.GetString("SECRET_QUESTION_" + secretQuestionType); } }

    public bool IsValid()
    {
        return (GetErrorDetail() == null);
    }

    /// <summary>
    /// The base class has no checks, so a plain RegistrationInfo always counts as valid.
    /// </summary>
    public virtual string GetErrorDetail()
    {
        return null;
    }

    protected string EmailError()
    {
        if (string.IsNullOrEmpty(mail))
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_EMAIL);
        }
        // Length limits are inclusive: addresses of 6 to 255 characters pass, and a 5-character
        // address fails as too short.
        if (mail.Length > MAX_LENGTH_EMAIL)
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_LONG_EMAIL);
        }
        if (mail.Length < MIN_LENGTH_EMAIL)
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_SHORT_EMAIL);
        }
        return null;
    }

    protected string PasswordError()
    {
        return PasswordError(password);
    }

    /// <summary>
    /// Takes the password as an argument so the same limits can be applied to the current password
    /// during a password change.
    /// </summary>
    protected string PasswordError(string p)
    {
        if (string.IsNullOrEmpty(p))
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_PASSWORD);
        }
        else if (p.Length > MAX_LENGTH_PASSWORD)
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_LONG_PASSWORD);
        }
        else if (p.Length < MIN_LENGTH_PASSWORD)
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_SHORT_PASSWORD);
        }
        return null;
    }

    protected string PasswordCheckError()
    {
        // Uses plain string equality, so two null values also count as a match.
        if (password != passwordConfirm)
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_PASSWORD_NOT_MATCH);
        }
        return null;
    }

    protected string SecretError()
    {
        if (string.IsNullOrEmpty(secretAnswer))
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_SECRET_ANSWER);
        }
        else if (secretAnswer.Length > MAX_LENGTH_SECRET)
        {
            return GameString.GetString(Message.Common_msg.REGISTER_ERROR_TOO_LONG_SECRET);
        }
        return null;
    }
}
}
