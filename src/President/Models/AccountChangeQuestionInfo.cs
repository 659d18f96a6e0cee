/*
 * Validates only the secret answer, then wraps the chosen question type and the answer in a
 * ChangeQuestion request.
 */
using President.Models.Apis.SetUp;

namespace President.Models
{
public class AccountChangeQuestionInfo : RegistrationInfo
{
    public AccountChangeQuestionInfo() : base() { }

    public override string GetErrorDetail()
    {
        return SecretError();
    }

    public ChangeQuestion CreateRequest()
    {
        return new ChangeQuestion(secretQuestionType, secretAnswer);
    }
}
}
