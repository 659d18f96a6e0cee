// Stand-in for the game's server: its own response-signing key. The private half of the pair whose
// public half CipherData.PUBLIC_KEY_STRING holds (the real server's key cannot be had); made for the
// stand-in, it guards nothing.
using System;
using System.Security.Cryptography;

namespace GameServer
{
    static class SigningKey
    {
        const string PRIVATE_KEY_PKCS8 = "MIIEvAIBADANBgkqhkiG9w0BAQEFAASCBKYwggSiAgEAAoIBAQCuou63D/Ygv0vGQtPYpbORBEinzFNo1yww+kmjzZMSCy2TWtbwgSF4/JZqe6oBUD9onYSaHNFK3tCOv5K3JiB0JmF8hTULR48ip77yVzqVTpkNQCK+D3DU5UApYMy/qwB83X7kGYKCBQdR02T4gV5SRwmji0sX4a6XPf8+oX0tFw/D1PRDN0ANs2dVV+rBcZxYPmA8DBDGcLhCrCWnZ15XEhVALE1mTCQJIgo/T3oyOIbvTZDjzTvb5/EV5NxxEfGiS0DXPS6brII17KCZnCsAv6FMqbICjvk29THmf1JJQu07+kZ3neLcgWtFOmRE0m3mBgo5h4e80GUMC8WtJHqLAgMBAAECggEAHdxSQQ8DoNnU1RO8MYEz0QoQelCfun+AWOeTC+UszpsGsfmIYxtRY+Scu5xll0/nZ7X3ZHqk9s5ejuoG5jYounONm8MTLNiRivVv2vQ7WihUV0WuKx1sx5pjfC/HEsbkkHU3Kz2JaT3+4GjrDOrh++OVrFc3AeBfABFjwYvPYZQVaPPww9/QrpwwjillACdDp4t3bJagzme43qREzLRRsVo0as8wTtyPa9owalJBXgEZcqMk6tm4B35YTvN8JszCTIP+2Fx26rfmo73mNUckhupOBGvrf72f2vj/cCOGRRVC7f2U7bJvaaN7/bBWchTgCzMy3NjjM3ucElnVlHcPwQKBgQDjPyedS8Oq/AT6JVLK8vspx4ZozB8FsBT5TbaG/3CItGVevh3T55zzSSj7lYX6SAt4buOLwr08jNIQ+yFRDjJIDXKQSrU9uyXcfPyOUV8ixVbP6S/QzZIs1f3UGKzcsWQ4e8E+WSz2h7HEO7l4WLWPOwri2Z77TaazV7oaGY0mkQKBgQDEu6gjNEwMQ5mz0OUdZS/z2Vb9mqUMzMkk1jraQlMSuvAzuHtrVHJ2U3fuiBkwl2AazFZKzmUknBwjsiOPLAZtj8Sle9647PsIsdfyxmcd7vOOe2tCwzG3ZL0xpESg/BQSS4TyenmUMae6Yf9L6DLvY35rUHiPzotvUWcZrp/1WwKBgH3nQbV+gpw7IS7Oev6CfPF64FczsIRgOF6f1d8Zq2myOO+y+aesDWMlR5WMFDzEqcZB+cQ3Us03YDOUT7Mu4GDXQn/7REs9Yw60GOFo6ALFvwFWOu2+15wLu6RFP5DOn65Dsp8unSDBsZX9WRb6Xy1KEw/4boLhVNjMZAmN2oxhAoGAU22BD+zNkyXXuHmNr7mJbE9upH1AIP13DzgKHSSjNf4wfr5tGEbng2ZCJdVxWTnYd4TP00lTewL4q+qPSdfRogSlz8eH28QjcLx6Z2nbsMX0YyfThKxiGPOPh82xjNNZb6i26F0n0cB88H0+VmJRt1Lp+XhWqCVe3AYZQrra+qECgYBh707V3a9NeVedFR0HrvrFRS8fqlT/LJZn889ffLtx1N1MVpyYry/2FI5MuAUNwFIxvSfLAFaSqW2A34C2DuAl6gyhZLnS7mIC609EJKHE3Xq8yNRQDJJeXb5+rPY1i8XM+NoxQgrQ0Q91eA/9+QkZpekTuOxD57ormJi13XGksg==";

        /// <summary>base64 RSA PKCS#1 v1.5 signature over SHA-256, as Cipher.verify checks it.</summary>
        public static string Sign(byte[] data)
        {
            using (var rsa = RSA.Create())
            {
                rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(PRIVATE_KEY_PKCS8), out _);
                return Convert.ToBase64String(rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }
        }

        /// <summary>The public half, base64 SubjectPublicKeyInfo, as CipherData.PUBLIC_KEY_STRING holds it.</summary>
        public static string PublicKey()
        {
            using (var rsa = RSA.Create())
            {
                rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(PRIVATE_KEY_PKCS8), out _);
                return Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());
            }
        }
    }
}
