/* Stand-in for FcpLogicX.dll, the charts' know-how protection crypto: the password key (PBKDF2 with HMAC-SHA256)
   and the legacy SHA-1 hash, computed by OpenSSL's libcrypto from the caller's bytes. */
#include <stdint.h>
#include <openssl/evp.h>
#include <openssl/sha.h>

static int is_sha256(const uint16_t *id)
{
    const char *name = "SHA256";
    for (; *name; ++name, ++id)
        if (*id != (uint16_t)*name)
            return 0;
    return *id == 0;
}

/* Derives keySize key bytes from the secret (secretSize bytes) and the salt; 0 on success, negative on failure. */
int DeriveKey(const uint16_t *algorithmId, const unsigned char *secret, int secretSize, const unsigned char *salt,
              int saltSize, int64_t iterations, unsigned char *key, int keySize)
{
    if (algorithmId == 0 || !is_sha256(algorithmId))
        return -2;
    if (secretSize < 0 || saltSize < 0 || keySize <= 0 || iterations <= 0 || iterations > 0x7fffffff)
        return -3;
    return PKCS5_PBKDF2_HMAC((const char *)secret, secretSize, salt, saltSize, (int)iterations, EVP_sha256(),
                             keySize, key) == 1 ? 0 : -1;
}

/* The SHA-1 hash of dataSize bytes into hash (at least 20 bytes); 0 on success. */
int CalcSha1(const unsigned char *data, int dataSize, unsigned char *hash, int hashSize)
{
    if (dataSize < 0 || hashSize < SHA_DIGEST_LENGTH)
        return 1;
    return SHA1(data, (size_t)dataSize, hash) != 0 ? 0 : 2;
}
