// The message enum (indexes of texts_message); not in message.cs, which clashes with Message.cs where file names ignore case.
enum message { crackOpen = 9, humanTooMany = 14 }
